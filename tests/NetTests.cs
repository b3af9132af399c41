/*
 * End-to-end network tests: each test either starts the real GameServer or stands a TcpListener in
 * its place, then drives the game client through its scenes while a Peer plays the other side over
 * a raw socket. Peer frames every message with a 4-byte length and a UTF-8 body, and a background
 * thread collects incoming frames so assertions can poll for them by prefix. The constructor
 * resets static game flags and Dispose tears down the server and every socket opened here, because
 * the game classes keep their state in static fields that outlive one test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetTests : GameTest
{
    /// <summary>The other client, or the server, over a plain socket with the game's frames.</summary>
    class Peer
    {
        public readonly Socket socket;
        /// <summary>
        /// Written by the reader thread and read by test code, so every access locks on the list
        /// itself.
        /// </summary>
        readonly List<string> got = new List<string>();

        public Peer(Socket socket)
        {
            this.socket = socket;
            new Thread(Read) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The length comes from BitConverter, so it is in the machine's byte order; a 5-byte body
        /// gives a 9-byte frame.
        /// </summary>
        public static byte[] Frame(string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            return BitConverter.GetBytes(body.Length).Concat(body).ToArray();
        }

        public void Send(string text) => socket.Send(Frame(text));

        /// <summary>
        /// Returns the most recent message starting with prefix, or null if none has arrived yet,
        /// so callers wrap it in Until to wait.
        /// </summary>
        public string Got(string prefix)
        {
            lock (got) return got.LastOrDefault(t => t.StartsWith(prefix));
        }

        void Read()
        {
            try
            {
                NetworkStream stream = new NetworkStream(socket);
                byte[] head = new byte[4];
                while (true)
                {
                    // Reads the whole 4-byte header even if TCP delivers it in pieces, then
                    // exactly that many body bytes; a closed or reset socket throws and silently
                    // ends the loop.
                    stream.ReadExactly(head);
                    byte[] body = new byte[BitConverter.ToInt32(head)];
                    stream.ReadExactly(body);
                    lock (got) got.Add(Encoding.UTF8.GetString(body));
                }
            }
            catch (Exception) { }
        }
    }

    readonly GameServer server = new GameServer();
    readonly List<Socket> sockets = new List<Socket>();

    public NetTests()
    {
        Player_State_Logic.islogin = true;
        Socket_Manager.isPlayerComing = false;
        Socket_Manager.isLoadScene = false;
        mysql_conn.player1_win_flag = false;
    }

    public override void Dispose()
    {
        base.Dispose();
        server.Stop();
        // Closing the sockets is also what stops each Peer's reader thread.
        sockets.ForEach(s => s.Close());
    }

    Peer Join(string name)
    {
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        sockets.Add(socket);
        socket.Connect(IPAddress.Loopback, 24079);
        Peer peer = new Peer(socket);
        // The same first message the game client itself sends on connecting, as the third test
        // checks.
        peer.Send("1#1#" + name);
        return peer;
    }

    static void LogIn(string name)
    {
        mysql_conn.user = name;
        mysql_conn.conn_query_information();
    }

    [Fact]
    public void Room_lobby_lists_seats_the_second_player_and_starts_the_chosen_map_where_player_one_rolls_the_items()
    {
        server.Start();
        string first = Account(), second = Account();
        LogIn(first);
        Load("room");
        Assert.True(Until(() => TextOf("onlinelist_text").Contains(first + "\n")));
        Assert.Contains("房间ID“1”", TextOf("roomlist_text"));
        Assert.Equal("房间号：1", TextOf("room_id"));

        Peer peer = Join(second);
        // Read inside the poll, because the room seats are gone once the scene changes away from
        // "room".
        string seat2 = null;
        Assert.True(Until(() =>
        {
            if (Find("room_desk2") != null) seat2 = TextOf("room_desk2_name");
            return Scene != "room";
        }));
        Assert.Equal(second, seat2);
        Assert.Equal(1, Player_State_Logic.self_player_id);
        Assert.NotNull(peer.Got("2#2#" + second + "#1"));
        Assert.NotNull(peer.Got("2#7#1"));
        // The fourth field picks the scene: "2" means index 1, so Game2 is expected.
        string map = peer.Got("2#10#1#").Split('#')[3];
        Assert.Equal(new[] { "Game", "Game2", "Game3" }[int.Parse(map) - 1], Scene);
        Do("wait 10");
        Thread.Sleep(100);
        Assert.Null(peer.Got("3#1#1#11"));

        // Player one's client rolls the items, the next one once the last is gone.
        ItemsSpawn spawn = Find("ItemsSpawn").GetComponent<ItemsSpawn>();
        // Probability 1 and a 0.1 interval make a spawn come within a few frames instead of at
        // random.
        spawn.generatProbility = 1f;
        spawn.deltTime = 0.1f;
        GameObject item = null;
        Assert.True(Until(() => (item = EnginePlayer.Objects.FirstOrDefault(g => g.GetComponent<Items>() != null)) != null));
        UnityEngine.Object.Destroy(item);
        Assert.True(Until(() => EnginePlayer.Objects.Any(g => g.GetComponent<Items>() != null && g != item)));
    }

    [Fact]
    public void Match_syncs_positions_items_moves_fire_hits_exit_and_game_over()
    {
        server.Start();
        // A fresh list so that index 3 below refers to this scene's spawn points and not to an
        // earlier test's.
        ItemsSpawn.use_pos = new List<Vector3>();
        string first = Account(), second = Account();
        Peer peer = Join(first);
        // Waiting for the lobby list proves the server has registered the peer as the first player
        // before this client joins.
        Assert.True(Until(() => peer.Got("1#6#") != null));
        LogIn(second);
        Load("room");
        Assert.True(Until(() => Scene.StartsWith("Game")));
        Assert.Equal(2, Player_State_Logic.self_player_id);
        Transform left = Find("PlayerLeft").transform;

        // The last field is the index into ItemsSpawn.use_pos where the item appears.
        peer.Send("3#1#0#2#3");
        Assert.True(Until(() => Find("item_hp") != null));
        Assert.Equal(ItemsSpawn.use_pos[3], Find("item_hp").transform.position);

        peer.Send("4#1#1#1#-8.000#0.000#0.000");
        Assert.True(Until(() => left.position == new Vector3(-8f, 0f, 0f)));
        // The client reports its own position with three decimals; player two stands at x 5.
        Assert.True(Until(() => peer.Got("4#1#2#1#5.000#0.000#0.000") != null));

        peer.Send("3#1#1#2");
        Assert.True(Until(() => left.position.x > -7f));
        peer.Send("3#1#1#3");
        peer.Send("3#1#1#7");
        Assert.True(Until(() => left.position.y > 0.5f));
        peer.Send("3#1#1#8");
        Assert.True(Until(() => left.position.y == 0f));

        // Thrown straight up, it falls back on player one; this client reports the hit.
        peer.Send("3#1#1#6#12#90#0#0#0");
        Assert.True(Until(() => Find("ball") != null));
        Assert.True(Until(() => GameData.player2FatValue == 2));
        Assert.NotNull(peer.Got("3#1#2#4#1"));
        peer.Send("3#1#1#4#2");
        Assert.True(Until(() => GameData.player1FatValue == 1));

        int wins = UIMannger.player1_win_count;
        peer.Send("3#1#2#12");
        Assert.True(Until(() => TextOf("HUD").EndsWith("1P获胜")));
        Assert.Equal(wins + 1, UIMannger.player1_win_count);
        peer.Send("1#0#" + first);
        Assert.True(Until(() => TextOf("message_box") == "1P退出了游戏"));
    }

    [Fact]
    public void Client_joins_split_frames_splits_joined_ones_says_goodbye_and_reports_a_failed_send()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 24079);
        listener.Start();
        try
        {
            string name = Account();
            LogIn(name);
            Load("room");
            Peer client = new Peer(listener.AcceptSocket());
            sockets.Add(client.socket);
            byte[] list = Peer.Frame("1#6#小明#小红#9");
            // The first 7 bytes carry the whole length header plus only 3 body bytes, so the
            // client must keep the partial frame until the rest arrives.
            client.socket.Send(list.Take(7).ToArray());
            Do("wait 5");
            Thread.Sleep(100);
            Do("wait 1");
            // Still the scene's starting text, proving nothing was applied from half a frame.
            Assert.Equal("0", TextOf("onlinelist_text"));
            client.socket.Send(list.Skip(7).ToArray());
            Assert.True(Until(() => TextOf("onlinelist_text") == "目前连接人数：2人\n小明\n小红\n"));

            // Two frames in one send must both be applied in order; the second online list
            // replaces the first.
            client.socket.Send(Peer.Frame("1#6#甲#9").Concat(Peer.Frame("1#8#4#9")).ToArray());
            Assert.True(Until(() => TextOf("roomlist_text") == "目前房间数一共：1个\n房间ID“4”\n"));
            Assert.Equal("目前连接人数：1人\n甲\n", TextOf("onlinelist_text"));

            Load("Game");
            // Leaving the room scene makes the client say goodbye with its name.
            Assert.True(Until(() => client.Got("1#0#" + name) != null));
            Assert.NotNull(client.Got("1#1#" + name));
            // After the goodbye the send fails, and the failure is shown in the message box rather
            // than thrown.
            Socket_Manager.sendMessage("3#1#1#3");
            Do("wait 1");
            Assert.Equal("消息发送失败", TextOf("message_box"));
        }
        finally { listener.Stop(); }
    }
}
