/*
 * Connects to a game server over TCP and exchanges messages that are a 4-byte length followed by a
 * UTF-8 string of '#'-separated fields. Start opens the socket, starts the receive chain and
 * announces the user, and sendMessage frames outgoing strings. ReceiveCallBack adds bytes to the
 * shared static Message buffer, and ReadMessage cuts out each complete frame and passes it to
 * dothing. The receive callbacks run on pool threads, so dothing only writes static flags and
 * values. Update, on the main thread, turns them into UI text, the joining player's seat and scene
 * loads. OnDestroy sends a leave message and closes the socket, unless a scene change set
 * isLoadScene first.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using MySql.Data.MySqlClient;
using UnityEngine.UI;


public class Socket_Manager : MonoBehaviour {
    /// <summary>
    /// The one receive buffer, static, shared by every instance and by the static ReceiveCallBack.
    /// </summary>
    static private Message msg = new Message();//创建消息
    static private byte[] dataBuffer = new byte[1024];//数据缓冲器
    public string server_ip = "203.0.113.10";//服务器地址
    public GameObject roomlist_text;
    public GameObject onlinelist_text;
    /// <summary>
    /// Set by the receive side when a player joins this room; Update shows or hides room_desk2 from
    /// it on every frame.
    /// </summary>
    public static bool isPlayerComing = false;
    public GameObject room_desk2;
    public static string ComingPlayerName;
    /// <summary>
    /// Set to true before a scene change so that OnDestroy skips the leave message; OnDestroy
    /// clears it again.
    /// </summary>
    public static bool isLoadScene = false;
    public static bool isPostion1Change = false;
    public static bool isPostion2Change = false;
    /// <summary>
    /// Static so that other scripts can send through sendMessage without a reference to this
    /// component.
    /// </summary>
    static public Socket clientSocket = null;
    /// <summary>
    /// Filled by dothing and copied to the UI by Update. Start sets "0", and Update replaces an
    /// empty value with a failure text.
    /// </summary>
    static private string player_name_ans = "";
    static private string room_list_ans = "";
    //解析出的数据
    private class Message
    {
        //建立缓冲器接受
        private byte[] data = new byte[1024];
        //服务器解析信息时候 需要知道 你此时传输过来的是一个什么信息 多种情况
        //不知道 空的 断开连接 正好一句 不够一句 过多一句
        private int startIndex;

        //增加数据缓冲区字节数量
        public void AddCount(int count)
        {
            // Called after each EndReceive, so startIndex always marks the end of the valid bytes
            // in data.
            startIndex += count;//增加第一次传输数据的数量
        }
        //公布数据，将data数组作为公共属性公布
        public byte[] Data
        {
            get { return data; }
        }
        //确定是否已经接受完数据了 
        public int StartIndex
        {
            get { return startIndex; }
        }

        //公布剩余空间 返回 data长度 -startIndex的结果
        public int RemainSize
        {
            // Space left for the next BeginReceive, e.g. 1024 - 300 buffered bytes = 724.
            get { return data.Length - startIndex; }
        }

        //解析数据


        public void dothing(string temp)//temp是类似为1#6#传送送字符串
        {

            print("解析出数据：" + temp);
            // buffer[0] picks the module. Later fields pick the command, and their position
            // differs per module.
            string[] buffer = temp.Split('#');
            if (buffer[0] == "1")
            {
                if (buffer[1] == "6")//请求应答人名
                {
                    // Example: "1#6#a#b#9" splits into 5 fields, so count = 2, and the loop runs i
                    // = 2..3 and appends "a" and "b".
                    int count = buffer.Length - 3;//第一个字符作为控制头部 去掉头部 然后还有最后一个9作为结尾 去掉
                    player_name_ans = "目前连接人数：" + count.ToString() + "人\n";
                    for (int i = 2; i <= count + 1; i++)//也是从第三个字符开始 最后一个还是要去掉
                    {
                        player_name_ans += buffer[i];
                        player_name_ans += '\n';
                    }
                }
                if (buffer[1] == "8")
                {
                    int count = buffer.Length - 3;//第一个字符作为控制头部 去掉头部 然后还有最后一个9作为结尾 去掉
                    // Same layout as the name list, but each field is a room id wrapped in quotes.
                    room_list_ans = "目前房间数一共：" + count.ToString() + "个\n";
                    for (int i = 2; i <= count + 1; i++)//也是从第三个字符开始 最后一个还是要去掉
                    {
                        room_list_ans += "房间ID“";
                        room_list_ans += buffer[i];
                        room_list_ans += "”\n";
                    }
                }
            }

            if (buffer[0] == "2")//房间状态的监控
            {
                if (buffer[1] == "2")
                {
                    // 显示在房间状态中玩家加入了传来的id
                    print(buffer[3] + mysql_conn.selfRoomId);
                    // Only a join for this client's own room counts. The joining name also decides
                    // the seat: 2 if it is this user, else 1.
                    if (buffer[3] == mysql_conn.selfRoomId)
                    {
                        //首先修改 静态字段
                        ComingPlayerName = buffer[2];
                        //然后修改 isPlayerComing = true;显示在房间里
                        isPlayerComing = true;
                        //传来的是自己的名字 自己就是后来的2号玩家
                        Player_State_Logic.self_player_id = buffer[2] == mysql_conn.user ? 2 : 1;
                    }
                }  
                // Only picks the scene name: 1 gives "game", 2 "game2", 3 "game3", and other
                // values keep the previous name. The load itself waits for command 7.
                if (buffer[1] == "10")
                {

                    if (buffer[3] == "1")
                    {
                        mysql_conn.loadScenseName = "game";
                    }
                    if (buffer[3] == "2")
                    {
                        mysql_conn.loadScenseName = "game2";
                    }
                    if (buffer[3] == "3")
                    {
                        mysql_conn.loadScenseName = "game3";
                    }
                }

                // Start of game for this room. game_start_flag makes Update load loadScenseName on
                // the main thread.
                if (buffer[1] == "7")
                {
                    //检测是否是自己的房间id 如果是则开始游戏

                    if (buffer[2] == mysql_conn.selfRoomId)
                    {
                        isLoadScene = true;//加载场景了 那么Oninestroy()不会发送退出消息
                        mysql_conn.game_start_flag = 1;
                    }
                }
            }
            



            //传送3
            if (buffer[0] == "3")//逻辑模块专用移动传送
            {
                // For module 3, buffer[2] is the player number (0 for item spawns) and buffer[3]
                // the action. These are separate ifs and not else-ifs, so a "12" message with
                // buffer[2] "1" or "2" also reaches the player blocks below, where "12" matches no
                // action.
                if(buffer[3]== "12")//游戏结束传送
                {
                    
                    // Game over: a "2" in buffer[2] marks player 1 as winner, and a "1" marks
                    // player 2.
                    if (buffer[2]== "2")
                    {
                        mysql_conn.player1_win_flag = true;
                        UIMannger.player1_win_count++;
                    }
                    if (buffer[2] == "1")
                    {
                        mysql_conn.player2_win_flag = true;
                        UIMannger.player2_win_count++;
                    }
                }
                if (buffer[3] == "11")
                {
                    UI_Message_claerself.MessageBox(buffer[2] + "P退出了游戏");
                }
                
                
               
                // Item spawn: buffer[3] is the item index and buffer[4] the position index.
                // ItemsSpawn.isCreat is the flag that ItemsSpawn reads.
                if (buffer[2] == "0")
                {
                    print("服务器尝试生成物体");
                    ItemsSpawn.isCreat = true;
                    ItemsSpawn.item_pos = int.Parse(buffer[3]);
                    ItemsSpawn.postion_pos = int.Parse(buffer[4]);
                }
                // Move codes: 1 sets -1, 2 sets 1 and 3 sets 0 (stop).
                if (buffer[2] == "1")
                {
                    if (buffer[3] == "1")
                    {
                        Player_State_Logic.control_player1_move = -1;
                        
                    }
                    if (buffer[3] == "2")
                    {
                        Player_State_Logic.control_player1_move = 1;

                    }
                    if (buffer[3] == "3")
                    {
                        Player_State_Logic.control_player1_move = 0;

                    }

                    // Changes the value by buffer[4]. Codes 1, 4 and 5 subtract 1, code 2
                    // subtracts 2 but not below 0, and code 3 adds 1 up to 5.
                    if (buffer[3] == "4")
                    {
                        if (buffer[4] == "1")
                        {
                            GameData.player1FatValue -= 1;

                        }
                        if (buffer[4] == "2")
                        {
                            GameData.player1FatValue = Mathf.Max(GameData.player1FatValue - 2,0);

                        }
                        if (buffer[4] == "3")
                        {
                            GameData.player1FatValue = Mathf.Min(GameData.player1FatValue + 1, 5);

                        }
                        if (buffer[4] == "4") {
                            GameData.player1FatValue -= 1;
                        }
                        if (buffer[4] == "5")
                        {
                            GameData.player1FatValue -= 1;
                        }
                        
                    }

                    if (buffer[3] == "5")
                    {
                        Player_State_Logic.control_player1_fire = 1;

                    }
                    // Fields 4 to 8 are power, angle and start x, y, z. They are assigned before
                    // control_player1_fire is set to 2.
                    if(buffer[3]== "6")
                    {
                        //赋值横纵坐标 扔出的能量
                        Throw_logic_manager.player_power = float.Parse(buffer[4]);
                        Throw_logic_manager.player_angle = float.Parse(buffer[5]);
                        Throw_logic_manager.player_throw_start_pos.x= float.Parse(buffer[6]);
                        Throw_logic_manager.player_throw_start_pos.y = float.Parse(buffer[7]);
                        Throw_logic_manager.player_throw_start_pos.z = float.Parse(buffer[8]);

                        Player_State_Logic.control_player1_fire = 2;
                    }
                    // Jump codes: 7 sets 1, 8 sets 0.
                    if (buffer[3] == "7")
                    {
                        Player_State_Logic.control_player1_jump = 1;

                    }
                    if(buffer[3]== "8")
                    {
                        Player_State_Logic.control_player1_jump = 0;

                    }
                    #region 显示游戏进程的
                    // Restart request: setting isLoadScene keeps OnDestroy from sending the leave
                    // message while the game reloads.
                    if(buffer[3] == "10")
                    {
                        isLoadScene = true;//客户端自行处理OnDestory不触发推出
                        Player_State_Logic.room_continue = 1;//需要再次载入游戏
                    }
                }
                #endregion
                // Mirrors the player 1 block with the player 2 fields and Throw_logic_manager2.
                if (buffer[2] == "2")
                {
                    if (buffer[3] == "1")
                    {
                        Player_State_Logic.control_player2_move = -1;

                    }
                    if (buffer[3] == "2")
                    {
                        Player_State_Logic.control_player2_move = 1;

                    }
                    if (buffer[3] == "3")
                    {
                        Player_State_Logic.control_player2_move = 0;

                    }
                    if (buffer[3] == "4")
                    {
                        if (buffer[4] == "1")
                        {
                            GameData.player2FatValue -= 1;

                        }
                        if (buffer[4] == "2")
                        {
                            GameData.player2FatValue = Mathf.Max(GameData.player2FatValue - 2, 0);

                        }
                        if (buffer[4] == "3")
                        {
                            GameData.player2FatValue = Mathf.Min(GameData.player2FatValue + 1, 5);

                        }
                        if (buffer[4] == "4")
                        {
                            GameData.player2FatValue -= 1;
                        }
                        if (buffer[4] == "5")
                        {
                            GameData.player2FatValue -= 1;
                        }

                    }
                    if (buffer[3] == "5")
                    {
                        Player_State_Logic.control_player2_fire = 1;

                    }

                    if (buffer[3] == "6")
                    {
                        //赋值横纵坐标 扔出的能量
                        Throw_logic_manager2.player_power = float.Parse(buffer[4]);
                        Throw_logic_manager2.player_angle = float.Parse(buffer[5]);
                        Throw_logic_manager2.player_throw_start_pos.x = float.Parse(buffer[6]);
                        Throw_logic_manager2.player_throw_start_pos.y = float.Parse(buffer[7]);
                        Throw_logic_manager2.player_throw_start_pos.z = float.Parse(buffer[8]);

                        Player_State_Logic.control_player2_fire = 2;
                    }
                    if (buffer[3] == "7")
                    {
                        Player_State_Logic.control_player2_jump = 1;

                    }
                    if (buffer[3] == "8")
                    {
                        Player_State_Logic.control_player2_jump = 0;

                    }
                   
                }
            }


            //传送4玩家位置信息
            if (buffer[0] == "4")
            {
                // Position update; only subtype 1 is handled. buffer[2] names the player and
                // fields 4 to 6 are x, y, z. The change flags are cleared by
                // Socket_TCP_frame_synchronous once it applies the position.
                if (buffer[3] == "1")
                {
                    if (buffer[2] == "1")
                    {
                        float x = float.Parse(buffer[4]);
                        float y = float.Parse(buffer[5]);
                        float z = float.Parse(buffer[6]);
                        isPostion1Change = true;
                        Player_State_Logic.player1_postion = new Vector3(x, y, z);//这一部分放在主线程里解决！tcp通信通过静态变量解决出来的

                    }
                    if (buffer[2] == "2")
                    {
                        float x = float.Parse(buffer[4]);
                        float y = float.Parse(buffer[5]);
                        float z = float.Parse(buffer[6]);
                        isPostion2Change = true;
                        Player_State_Logic.player2_postion = new Vector3(x, y, z);//这一部分放在主线程里解决！tcp通信通过静态变量解决出来的

                    }
                }
            }
        }

        //将收到的数据进行分开，保证只有一条信息被发送出去
        //一个字符串可能保护多条信息，从中取出一条消息包，有可能出现5个字符串长度，但是不够字符串长度的20个数字的情况，所以需要判定
        public void ReadMessage()
        {
            // Loops so that one receive holding several frames is handled in full. Example: 10
            // bytes buffered with a header of 4 means the first frame uses 8 bytes. The 2
            // remaining bytes move to the front, startIndex becomes 2, and the next pass returns.
            while (true)
            {
                if (startIndex <= 4)
                {
                    return;
                }

                int count = BitConverter.ToInt32(data, 0);
                // A length over 1020 can never fit behind the header. The buffer is reset and the
                // exception reaches ReceiveCallBack, which closes the socket.
                if (count < 0 || count > data.Length - 4)
                {
                    startIndex = 0;
                    throw new FormatException("消息长度无效：" + count);
                }
                // Only part of the frame has arrived, so it stays in data until more bytes come
                // in.
                if ((startIndex - 4) < count)
                {
                    break;
                }

                string temp = Encoding.UTF8.GetString(data, 4, count);
                

                dothing(temp);

                //处理完数据，将后面的数据往前移
                Array.Copy(data, count + 4, data, 0, startIndex - 4 - count);
                // After the leftover bytes move to offset 0, startIndex drops by the whole frame
                // size (header + body).
                startIndex -= (count + 4);

            }

        }

        /// <summary>
        /// The prefix counts bytes, not characters. It is written in BitConverter's machine byte
        /// order, which ReadMessage reads the same way. Example: "1#1#a" is 5 bytes, so the frame
        /// is 9 bytes.
        /// </summary>
        public static byte[] GetBytes(string data)
        {
            byte[] _data = Encoding.UTF8.GetBytes(data);//int4 字符串长度
            return BitConverter.GetBytes(_data.Length).Concat(_data).ToArray();
        }
    }


    /// <summary>
    /// Nothing is sent until Player_State_Logic.islogin is true; until then the message is dropped
    /// without notice. Send blocks, and any failure shows a message box instead of throwing.
    /// </summary>
    public static void sendMessage(string temp)
    {
        if (Player_State_Logic.islogin)
        {
            try
            {
                clientSocket.Send(Message.GetBytes(temp));
            }
            catch (Exception)
            {
                //发送失败提示
                print("消息发送失败");
                UI_Message_claerself.MessageBox("消息发送失败");
            }
        }
    }
    /// <summary>
    /// Connect blocks until the server answers or throws. The "0" placeholders are shown until real
    /// lists arrive.
    /// </summary>
    void Start()
    {
        mysql_conn.game_start_flag = 0;
        
        //初始化玩家名字和列表
        player_name_ans = "0";
        room_list_ans = "0";
        //socket连接
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //socket通信
        clientSocket.Connect(new IPEndPoint(IPAddress.Parse(server_ip), 24079));


        //发送个第一条信息 告诉服务器玩家的id
        clientSocket.BeginReceive(msg.Data, msg.StartIndex, msg.RemainSize, SocketFlags.None, ReceiveCallBack, clientSocket); 
        //拼接传送的字符串
        string temp = "1#1#"+mysql_conn.user;
        print("我要传送" + temp);
        //发送
        sendMessage(temp);
    }
   
    //socket通信
    private static void ReceiveCallBack(IAsyncResult ar)
    {
        // The callback re-arms itself after each read, so one BeginReceive in Start keeps the
        // chain running. A count of 0 means the server closed the connection.
        Socket socket = null;
        try
        {
            socket = ar.AsyncState as Socket;//服务器如果被关闭则会抛出异常
            int count = socket.EndReceive(ar);//结束服务器停止了接受消息
            if (count == 0)
            {
                socket.Close();
                return;
            }
            msg.AddCount(count);//缓冲字节数
            msg.ReadMessage();//将获得的字节数转成字符串
            // Receiving starts at StartIndex, so a partial frame kept by ReadMessage is completed
            // by the next bytes.
            socket.BeginReceive(msg.Data, msg.StartIndex, msg.RemainSize, SocketFlags.None, ReceiveCallBack, socket);
        }
        catch (Exception)
        {
            //服务器关闭后 防止socket空了
            if (socket != null)
            {
                // Any failure, including a bad length from ReadMessage, ends the receive chain,
                // because no new BeginReceive is issued.
                socket.Close();
            }
        }
    }
    /// <summary>
    /// Runs on the main thread and applies the state that the receive thread left in static fields.
    /// </summary>
    void Update()
    {
        //用来更新显示菜单
        //判定是否有玩家进入房间，如果有则显示
        if (isPlayerComing == true)
        {
            room_desk2.SetActive(true);
            room_desk2.GetComponentInChildren<Text>().text = ComingPlayerName;
        }
        else
        {
            room_desk2.SetActive(false);
        }



        //socket现实玩家列表信息层
        if (player_name_ans == "")
        {
            // The failure text becomes the value, so it reaches the label on the next frame.
            player_name_ans = "连接服务器失败";
        }
        else
        {
            onlinelist_text.GetComponent<Text>().text = player_name_ans;
        }
        if (room_list_ans == "")
        {
            room_list_ans = "连接服务器失败";
        }
        else
        {
            roomlist_text.GetComponent<Text>().text = room_list_ans;
        }
        // Resetting the flag right after LoadScene means each start message loads the scene only
        // once.
        if (mysql_conn.game_start_flag == 1)
        {
            SceneManager.LoadScene(mysql_conn.loadScenseName);
            mysql_conn.game_start_flag = 0;
        }

    }
    void OnDestroy()
    {
        print("!!!!");
        // A scene change set by the server or a restart keeps the connection open. The flag is
        // used once and then cleared.
        if (isLoadScene==true)
        {
            isLoadScene = false;
            return;
        }
        // Leave message "1#0#user", sent only if still logged in, before the socket closes.
        sendMessage("1#0#"+mysql_conn.user);//离开/临时断开连接信号表示不能再连接了 重开一个
        clientSocket.Close();
        print("结束socket线程");
    }
}
