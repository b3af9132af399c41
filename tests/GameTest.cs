using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example host joins it: its scenes, its commands, frames of the engine's
/// loop, and the test database game_test.
/// </summary>
public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        mysql_conn.conn_string = mysql_conn.conn_string.Replace("database=game;", "database=game_test;");
        GameServer.conn_string = mysql_conn.conn_string;
        Scenes.Register();
        Host.frame_ms = 0;
    }

    protected GameTest()
    {
        login_button_mannger.login_is_load = false;
        Player_State_Logic.init();
        Player_State_Logic.islogin = false;
        Player_State_Logic.self_player_id = 1;
        GameData.player1FatValue = 3;
        GameData.player2FatValue = 3;
    }

    public virtual void Dispose() => EnginePlayer.Quit();

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Do("wait 1");
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static string InputOf(string name) => Find(name).GetComponent<InputField>().text;

    protected static string Account(string password = "pw")
    {
        mysql_conn.user = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        mysql_conn.password = password;
        Assert.True(mysql_conn.conn_insert_registered());
        return mysql_conn.user;
    }

    protected static string Registered()
    {
        mysql_conn.conn_query_registered();
        return mysql_conn.ans;
    }

    /// <summary>Runs frames in real time until done, at most about five seconds.</summary>
    protected static bool Until(Func<bool> done)
    {
        for (int i = 0; i < 500; i++)
        {
            if (done()) return true;
            Do("wait 1");
            Thread.Sleep(10);
        }
        return false;
    }
}
