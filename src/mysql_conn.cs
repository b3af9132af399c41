using MySql.Data.MySqlClient;
using UnityEngine;

/// <summary>
/// The game's database: accounts with their room id, and the world chat. Every member is static;
/// the scripts set the values first, then call the query.
/// </summary>
public class mysql_conn
{
    public static string conn_string = "server=127.0.0.1;port=3306;database=game;user id=game;password=game;charset=utf8mb4";

    public static string user = "";
    public static string password = "";
    public static string delete_name = "";
    public static string selfRoomId = "";
    public static string ans = "";
    public static string chat_message = "";
    public static string time_now = "";
    public static string message_body = "";

    public static string loadScenseName = "game";
    public static int game_start_flag = 0;
    public static bool player1_win_flag = false;
    public static bool player2_win_flag = false;

    private static T run<T>(string sql, System.Func<MySqlCommand, T> work, params object[] values)
    {
        using (MySqlConnection conn = new MySqlConnection(conn_string))
        {
            conn.Open();
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return work(cmd);
        }
    }

    private static string lines(MySqlCommand cmd, System.Func<MySqlDataReader, string> line)
    {
        string temp = "";
        using (MySqlDataReader reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                temp += line(reader) + "\n";
            }
        }
        return temp;
    }

    //注册 名字已存在返回false
    public static bool conn_insert_registered()
    {
        try
        {
            return run("INSERT INTO users (name, password) VALUES (@p0, @p1)", c => c.ExecuteNonQuery(), user, password) == 1;
        }
        catch (MySqlException e) when (e.Number == 1062)
        {
            return false;
        }
    }

    //登录
    public static bool conn_query_login()
    {
        return run("SELECT COUNT(*) FROM users WHERE name = @p0 AND password = @p1", c => System.Convert.ToInt32(c.ExecuteScalar()), user, password) > 0;
    }

    //读取房间号
    public static void conn_query_information()
    {
        selfRoomId = run("SELECT roomid FROM users WHERE name = @p0", c => c.ExecuteScalar()?.ToString() ?? "", user);
    }

    //查询所有注册的名字
    public static void conn_query_registered()
    {
        ans = run("SELECT name FROM users ORDER BY name", c => lines(c, r => r.GetString(0)));
    }

    public static void conn_delete_registered()
    {
        run("DELETE FROM users WHERE name = @p0", c => c.ExecuteNonQuery(), delete_name);
    }

    public static void conn_insert_chat()
    {
        run("INSERT INTO chat (name, time, body) VALUES (@p0, @p1, @p2)", c => c.ExecuteNonQuery(), user, time_now, message_body);
    }

    //聊天记录 先发的在前
    public static void conn_query_chat()
    {
        chat_message = run("SELECT name, time, body FROM chat ORDER BY id", c => lines(c, r => r.GetString(0) + " " + r.GetString(1) + "：" + r.GetString(2)));
    }

    public static void rand_color()
    {
        Camera.main.backgroundColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
    }
}
