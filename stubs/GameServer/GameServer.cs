// Plain stand-in for the game's TCP server, a console program on 127.0.0.1 port 24079. Frames are a
// 4-byte little-endian length, then UTF-8 text with fields split by '#'. It keeps the lobby lists,
// seats two players of a room (room ids from the users table), picks the map, relays the room's
// 3# and 4# messages to the whole room and tells the one left when the other goes. It makes up no
// game rules and detects no wins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySql.Data.MySqlClient;

public class GameServer
{
    public static string conn_string = "server=127.0.0.1;port=3306;database=game;user id=game;password=game;charset=utf8mb4";

    class Client
    {
        public Socket socket;
        public string name = "", room = "";
        public int seat;
    }

    private readonly List<Client> clients = new List<Client>();
    private readonly Random random = new Random();
    private TcpListener listener;

    public static void Main()
    {
        new GameServer().Start();
        Console.WriteLine("game server stand-in on 127.0.0.1:24079");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int port = 24079)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener?.Stop();
        lock (clients) clients.ForEach(c => c.socket.Close());
    }

    private void Accept()
    {
        while (true)
        {
            Client c;
            try { c = new Client { socket = listener.AcceptSocket() }; }
            catch (Exception) { return; }
            lock (clients) clients.Add(c);
            new Thread(() => Read(c)) { IsBackground = true }.Start();
        }
    }

    private void Read(Client c)
    {
        try
        {
            NetworkStream stream = new NetworkStream(c.socket);
            byte[] head = new byte[4];
            while (true)
            {
                stream.ReadExactly(head);
                byte[] body = new byte[BitConverter.ToInt32(head)];
                stream.ReadExactly(body);
                lock (clients) Handle(c, Encoding.UTF8.GetString(body));
            }
        }
        catch (Exception) { }
        lock (clients) Leave(c);
    }

    private void Handle(Client c, string text)
    {
        Console.WriteLine(text);
        string[] f = text.Split('#');
        if (text.StartsWith("1#1#"))
        {
            c.name = f[2];
            c.room = RoomOf(c.name);
            List<Client> mates = clients.Where(o => o != c && o.name != "" && o.room == c.room).ToList();
            c.seat = mates.Count == 1 && mates[0].seat == 1 ? 2 : 1;
            SendLists();
            if (mates.Count == 1)
            {
                Client[] both = { mates[0], c };
                SendTo(both, "2#2#" + c.name + "#" + c.room);
                SendTo(both, "2#10#" + c.room + "#" + random.Next(1, 4));
                SendTo(both, "2#7#" + c.room);
            }
        }
        else if (text.StartsWith("1#0#"))
        {
            Leave(c);
        }
        else if ((f[0] == "3" || f[0] == "4") && f.Length > 1)
        {
            SendTo(clients.Where(o => o.name != "" && o.room == f[1]), text);
        }
    }

    private void Leave(Client c)
    {
        if (!clients.Remove(c)) return;
        c.socket.Close();
        SendLists();
        SendTo(clients.Where(o => o.name != "" && o.room == c.room), "3#" + c.room + "#" + c.seat + "#11");
    }

    private void SendLists()
    {
        List<Client> named = clients.Where(o => o.name != "").ToList();
        SendTo(named, "1#6#" + string.Concat(named.Select(o => o.name + "#")) + "9");
        SendTo(named, "1#8#" + string.Concat(named.Select(o => o.room).Distinct().Select(r => r + "#")) + "9");
    }

    private static void SendTo(IEnumerable<Client> to, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        byte[] frame = BitConverter.GetBytes(body.Length).Concat(body).ToArray();
        foreach (Client c in to.ToList())
        {
            try { c.socket.Send(frame); }
            catch (Exception) { }
        }
    }

    private static string RoomOf(string name)
    {
        using (MySqlConnection conn = new MySqlConnection(conn_string))
        {
            conn.Open();
            MySqlCommand cmd = new MySqlCommand("SELECT roomid FROM users WHERE name = @name", conn);
            cmd.Parameters.AddWithValue("@name", name);
            return cmd.ExecuteScalar()?.ToString() ?? "";
        }
    }
}
