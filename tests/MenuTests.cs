/*
 * These tests drive the login and help scene menus and check the active scene, Player_State_Logic
 * statics, the logged link calls and the chat rows in the test database. The chat tests insert
 * rows directly through mysql_conn's static fields and compare the scene's text with a fresh query
 * of the log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Help_scene_and_the_recharge_and_community_pages_open()
    {
        Load("login");
        StringWriter log = new StringWriter();
        TextWriter before = Console.Error;
        // OpenURL is only logged to standard error, so the test captures that stream. The finally
        // block restores it even when a click throws.
        Console.SetError(log);
        try { Do("click loadChongZhi", "click loadSheQu"); }
        finally { Console.SetError(before); }
        Assert.Contains("OpenURL http://game-portal.example/buy.html", log.ToString());
        // Removing carriage returns lets the newline match on either line ending, and the newline
        // pins the logged link to end right there.
        Assert.Contains("OpenURL http://game-portal.example/\n", log.ToString().Replace("\r", ""));

        Do("click load_help_scense");
        Assert.Equal("help", Scene);
    }

    [Fact]
    public void Offline_game_starts_at_each_level_and_on_each_chosen_map()
    {
        string[] buttons = { "Ai_Game_Start_easy", "Ai_Game_Start_middle", "Ai_Game_Start_diffcute" };
        for (int level = 0; level < 3; level++)
        {
            // The flag is set before every load, so the assertion below proves that each start
            // button clears it.
            Player_State_Logic.islogin = true;
            Load("login");
            Do("click " + buttons[level]);
            // Both scene names are accepted, because an AI game may open either of them.
            Assert.Contains(Scene, new[] { "Game", "Game3" });
            Assert.Equal(level, Player_State_Logic.Ai_level);
            Assert.False(Player_State_Logic.islogin);
        }
        string[] maps = { "Game", "Game2", "Game3" };
        for (int map = 0; map < 3; map++)
        {
            Load("login");
            // The mode panel is opened first, and its buttons loadscense1 to loadscense3 open
            // Game, Game2 and Game3 in that order.
            Do("click load_choose_mode", "click loadscense" + (map + 1));
            Assert.Equal(maps[map], Scene);
        }
    }

    [Fact]
    public void World_chat_shows_sends_and_ignores_an_empty_input()
    {
        mysql_conn.user = Account();
        // conn_insert_chat reads the user, time and body from these statics, so a row is written
        // without the scene.
        mysql_conn.time_now = "早上";
        mysql_conn.message_body = "有人吗";
        mysql_conn.conn_insert_chat();
        Load("login");
        Do("click start_world_chat");
        Assert.Contains(mysql_conn.user + " 早上：有人吗\n", TextOf("chat_text"));
        Assert.Equal("刷新", TextOf("button_text"));

        string shown = TextOf("chat_text");
        mysql_conn.message_body = "在吗";
        mysql_conn.conn_insert_chat();
        // With the input empty the button only refreshes, so the text becomes the whole log: the
        // saved text plus the row inserted just before.
        Do("click conn_send_message");
        mysql_conn.conn_query_chat();
        Assert.Equal(shown + mysql_conn.user + " 早上：在吗\n", mysql_conn.chat_message);
        Assert.Equal(mysql_conn.chat_message, TextOf("chat_text"));

        Do("type send_text 你好");
        // Typing into the input switches the button label from refresh to send. After a send the
        // input is cleared and the label switches back.
        Assert.Equal("发送", TextOf("button_text"));
        Do("click conn_send_message");
        Assert.StartsWith(shown, TextOf("chat_text"));
        Assert.EndsWith("：你好\n", TextOf("chat_text"));
        Assert.Equal("", InputOf("send_text"));
        Assert.Equal("刷新", TextOf("button_text"));

        Do("click return_login");
        Assert.Equal("login", Scene);
        Assert.Null(Find("world_chat"));
    }

    [Fact]
    public void Suggestion_is_stored_and_an_empty_input_sends_nothing()
    {
        mysql_conn.user = Account();
        Load("help");
        Assert.Equal("发送", TextOf("button_text"));
        Do("click conn_send_message");
        mysql_conn.conn_query_chat();
        // The account is new, so any row sent by the empty click would carry its name.
        Assert.DoesNotContain(mysql_conn.user, mysql_conn.chat_message);

        Do("type send_text 多加地图", "click conn_send_message");
        Assert.Equal("", InputOf("send_text"));
        Assert.Equal("发送", TextOf("button_text"));
        mysql_conn.conn_query_chat();
        Assert.EndsWith(mysql_conn.user + " " + mysql_conn.time_now + "：多加地图\n", mysql_conn.chat_message);
        Assert.Equal(mysql_conn.chat_message, TextOf("chat_text"));

        Do("click return_login");
        Assert.Equal("login", Scene);
    }
}
