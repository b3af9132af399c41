/*
 * Once a second it sends the local player's position as a module-4 message and snaps the other
 * player's object to the last position that Socket_Manager received. With self_player_id 1 this
 * object is local and player2_tr is remote. With id 2 the roles swap: player2_tr is sent and this
 * object is moved.
 */
using UnityEngine;


public class Socket_TCP_frame_synchronous : MonoBehaviour
{
    public Transform player2_tr;
    public CharacterController palyer2_cc;

    private Transform tr;
    private CharacterController cc;
    // Use this for initialization
    void Start()
    {
        //钩住自己得到自己的transform
        tr = gameObject.GetComponent<Transform>();
        cc = gameObject.GetComponent<CharacterController>();

        // First call after 0.01 s, then repeats every 1 s.
        InvokeRepeating("ICP_Frame_Synchronous", 0.01f, 1);//socket通信帧同步

    }
    private string send_thing = "";
    void ICP_Frame_Synchronous()
    {
        // Builds "F3", three decimals: 1.23456 becomes "1.235".
        string format = string.Format("{0}{1}", "F", 3);
        if (Player_State_Logic.self_player_id == 1)
        {
            //4#自己房间id#发送(1或2)人物的位置信息#1#采用3f发送（小数有3位）
            string x = tr.position.x.ToString(format);
            string y=   tr.position.y.ToString(format);
            string z = tr.position.z.ToString(format);
            string temp = "4#" + mysql_conn.selfRoomId + "#1#" +"1#"+x+"#"+y+"#"+z;
            // Because of the rounding, moves smaller than half a thousandth leave the string
            // unchanged and send nothing.
            if( temp!=send_thing)//发生了改变才发送tcp字符串
            {
                Socket_Manager.sendMessage(temp);
                send_thing = temp;
            }

            //还要接受对方物体的位置
            if (Socket_Manager.isPostion2Change == true)
            {
               if(player2_tr.position != Player_State_Logic.player2_postion)
                {
                    // A zero vector counts as not yet received. The change flag stays set, so the
                    // next tick tries again.
                    if (Player_State_Logic.player2_postion != new Vector3(0, 0, 0))
                    {
                        // The CharacterController is off during the teleport so that it does not
                        // override the direct position assignment.
                        palyer2_cc.enabled = false;
                        player2_tr.position = Player_State_Logic.player2_postion;//赋值减少误差的坐标
                        
                        palyer2_cc.enabled = true;

                        Socket_Manager.isPostion2Change = false;
                    }
                }
                
            }

        }
        if (Player_State_Logic.self_player_id == 2)
        {
            //如果自己是2号玩家发送自己的位置信息给1号玩家
            //4#自己房间id#发送(1或2)人物的位置信息#1#采用3f发送（小数有3位）
            string x = player2_tr.position.x.ToString(format);
            string y = player2_tr.position.y.ToString(format);
            string z = player2_tr.position.z.ToString(format);
            string temp = "4#" + mysql_conn.selfRoomId +"#2#"+"1#"+ x + "#" + y + "#" + z;
            if (temp != send_thing)//发生了改变才发送tcp字符串
            {
                Socket_Manager.sendMessage(temp);
                send_thing = temp;
            }

            //如果自己是2号玩家接受1号玩家的位置信息
            if (Socket_Manager.isPostion1Change == true)
            {
                if (tr.position != Player_State_Logic.player1_postion)
                {
                    // Same zero check and controller toggle as for player 2, applied to this
                    // object.
                    if (Player_State_Logic.player1_postion != new Vector3(0, 0, 0))
                    {
                        cc.enabled = false;
                        
                        tr.position = Player_State_Logic.player1_postion;//赋值减少误差的坐标
                        
                        cc.enabled = true;

                        Socket_Manager.isPostion1Change = false;
                    }
                 }
            }
        }


    }

}
