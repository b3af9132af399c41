/*
 * Each test creates accounts with random names, either directly through mysql_conn's static fields
 * or by clicking and typing in the login scene through Do, and then reads back the rows in the
 * test database. Find returns only active objects, so a null from it means that panel is hidden.
 * Some tests set static flags before calling Load, and the panels the scene shows depend on those
 * flags.
 */
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    [Fact]
    public void Register_adds_the_account_and_refuses_a_taken_name()
    {
        // The ten hex characters of a new GUID give a name that earlier runs are unlikely to have
        // left in the shared test database.
        string name = "u" + System.Guid.NewGuid().ToString("N").Substring(0, 10);
        Load("login");
        Do("click to_registered", "type user_text " + name, "type password_text pw", "click registered");
        // Registered gives one name per line, and all names have the same length, so matching the
        // name plus its newline finds only that exact row.
        Assert.Contains(name + "\n", Registered());
        Assert.True(Find("panel_login").activeSelf);

        Do("click to_registered", "type user_text " + name, "type password_text other", "click registered");
        Assert.True(Find("panel_registered").activeSelf);
        // The second registration left the registration panel open. Logging in straight through
        // mysql_conn with the second password then fails, which shows the first row was not
        // replaced.
        mysql_conn.password = "other";
        Assert.False(mysql_conn.conn_query_login());
    }

    [Fact]
    public void Login_welcomes_and_reads_the_room_id_and_a_wrong_password_clears_the_field()
    {
        string name = Account("pw");
        // The field is cleared first, so the later "1" must come from the successful login and not
        // from an earlier test.
        mysql_conn.selfRoomId = "";
        Load("login");
        Do("type login_user_text " + name, "type login_password_text wrong", "click login");
        Assert.Equal("", InputOf("login_password_text"));
        Assert.True(Find("panel_login").activeSelf);
        Assert.Equal("", mysql_conn.selfRoomId);

        Do("type login_password_text pw", "click login");
        Assert.Equal("亲爱的 " + name + " 您好~", TextOf("information_welcome"));
        // The login panel gives null here because it is now inactive, and GameObject.Find skips
        // inactive objects.
        Assert.Null(Find("panel_login"));
        Assert.Equal("1", mysql_conn.selfRoomId);
    }

    [Fact]
    public void Query_lists_every_registered_account()
    {
        string first = Account(), second = Account();
        Load("login");
        Do("click query");
        Assert.Contains(first + "\n", TextOf("query_text"));
        Assert.Contains(second + "\n", TextOf("query_text"));
        Assert.Equal("", mysql_conn.ans);
    }

    [Fact]
    public void Delete_removes_the_named_account()
    {
        string name = Account(), kept = Account();
        Load("login");
        Do("click query", "type delete_name " + name, "click delete");
        Assert.DoesNotContain(name + "\n", Registered());
        // The second account shows that delete removes only the row whose name was typed.
        Assert.Contains(kept + "\n", Registered());
    }

    [Fact]
    public void Panel_buttons_show_the_right_panel()
    {
        // The static flag is read when the scene loads: true opens the information panel and hides
        // the login one, while false does the opposite, as the two loads below check.
        login_button_mannger.login_is_load = true;
        Load("login");
        Assert.True(Find("panel_information").activeSelf);
        Assert.Null(Find("panel_login"));

        login_button_mannger.login_is_load = false;
        Load("login");
        Assert.True(Find("panel_login").activeSelf);
        foreach (string hidden in new[] { "panel_information", "panel_registered", "panel_query", "world_chat", "server_list" })
            Assert.Null(Find(hidden));

        Do("click to_registered");
        Assert.True(Find("panel_registered").activeSelf);
        Assert.Null(Find("panel_login"));
        Do("click query_return_login");
        Assert.True(Find("panel_login").activeSelf);
        Do("click login_watch", "click server_list_watch");
        Assert.True(Find("login_gameobj").activeSelf);
        Assert.True(Find("server_list").activeSelf);
        Do("click return_login_watch");
        Assert.Null(Find("server_list"));

        // Besides showing the information panel, newlogin sets the static flag that chooses this
        // panel on the next load.
        Do("click newlogin");
        Assert.True(login_button_mannger.login_is_load);
        Assert.True(Find("panel_information").activeSelf);
        Do("click load_choose_mode");
        Assert.True(Find("panel_choose_mode").activeSelf);
        Assert.Null(Find("panel_information"));
        Do("click exit_choose_mode");
        Assert.Null(Find("panel_choose_mode"));
        Do("click start_world_chat");
        Assert.True(Find("world_chat").activeSelf);
        Do("click exit_world_chat");
        Assert.Null(Find("world_chat"));
        Assert.True(Find("panel_information").activeSelf);
    }
}
