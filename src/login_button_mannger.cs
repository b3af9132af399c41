/*
 * Button handlers for the login scene: each one shows one panel and hides the others, loads a
 * scene, or copies input-field text into mysql_conn's static fields before calling its query
 * methods. The static login_is_load survives scene loads, so once newlogin has run, Start opens
 * the information panel instead of the login panel. Player_State_Logic.islogin is cleared on start
 * and by the AI game starters, and Roomstart is the only handler here that sets it true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class login_button_mannger : MonoBehaviour
{
    public GameObject login_gameobj;
    public GameObject server_list;
    public GameObject panel_choose_mode;
    public GameObject world_chat;

    public GameObject panel_information;    //信息界面
    public GameObject panel_login;          //登录界面
    public GameObject panel_registered;     //注册界面
    public GameObject panel_query;          //查询界面
    public GameObject query_text;           //文本

    public GameObject login_user_text;
    public GameObject login_password_text;
    public GameObject user_text;
    public GameObject password_text;
    public GameObject information_welcome;   //欢迎信息

    public GameObject delete_name;           //用于删除的信息

    /// <summary>
    /// Being static, it keeps its value when the scene reloads; newlogin sets it true and Start
    /// reads it.
    /// </summary>
    public static bool login_is_load=false;


    //点击后加载游戏帮助页面
    public void load_help_scense()
    {
        SceneManager.LoadScene("help");
    }

    //点击可显示登录界面
    public void login_watch()
    {
        login_gameobj.SetActive(true);
    }

    //点击返回登录界面
    public void return_login_watch()
    {
        // Hides only the server list, so whatever panel lies under it stays visible.
        server_list.SetActive(false);
    }

    //点击查看服务器列表
    public void server_list_watch()
    {
        server_list.SetActive(true);
    }

    //退出选择模式界面加载
    public void exit_choose_mode()
    {
        panel_choose_mode.SetActive(false);
        panel_information.SetActive(true);
    }

    public void Ai_Game_Start_easy()
    {
        Player_State_Logic.islogin = false;
        Player_State_Logic.Ai_level = 0;
        // Integer Random.Range excludes the upper bound, so level is 0 or 1, and Game or Game3
        // loads with equal odds.
        int level = Random.Range(0, 2);
        if (level == 0)
            SceneManager.LoadScene("Game");
        else if (level == 1)
            SceneManager.LoadScene("Game3");
        else if (level == 2)
            SceneManager.LoadScene("Game3");

    }

    public void Ai_Game_Start_middle()
    {
        Player_State_Logic.islogin = false;
        Player_State_Logic.Ai_level = 1;
        int level = Random.Range(0, 2);
        if (level == 0)
            SceneManager.LoadScene("Game");
        else if (level == 1)
            SceneManager.LoadScene("Game3");
        else if (level == 2)
            SceneManager.LoadScene("Game3");
    }

    public void Ai_Game_Start_diffcute()
    {
        Player_State_Logic.islogin = false;
        Player_State_Logic.Ai_level = 2;
        int level = Random.Range(0, 2);
        if (level == 0)
            SceneManager.LoadScene("Game");
        else if (level == 1)
            SceneManager.LoadScene("Game3");
        else if (level == 2)
            SceneManager.LoadScene("Game3");
    }

    private void OnDestroy()
    {
    }

    // Start is called before the first frame update
    void Start()
    {

        // The flag is cleared on every start of this scene, so returning here drops the online
        // flag until Roomstart sets it again.
        Player_State_Logic.islogin = false;

        // Both branches hide the registration, query, chat and server list panels; they differ
        // only in whether the information panel or the login panel is shown.
        if (login_is_load == false)
        {
            mysql_conn.rand_color();
            panel_information.SetActive(false);
            panel_login.SetActive(true);
            panel_registered.SetActive(false);
            panel_query.SetActive(false);
            world_chat.SetActive(false);
            server_list.SetActive(false);
        }
        else
        {
            mysql_conn.rand_color();
            panel_information.SetActive(true);
            panel_login.SetActive(false);
            panel_registered.SetActive(false);
            panel_query.SetActive(false);
            world_chat.SetActive(false);
            server_list.SetActive(false);
        }
    }

    //进入到房间
    public void Roomstart()
    {
        // The flag is set before the scene load, so it is already true when the room scene starts.
        Player_State_Logic.islogin = true;
        SceneManager.LoadScene("room");

    }

    

    public void start_world_chat()
    {
        world_chat.SetActive(true);
        panel_information.SetActive(true);
        panel_login.SetActive(false);
        panel_registered.SetActive(false);
        panel_query.SetActive(false);

    }

    public void exit_world_chat()
    {
        world_chat.SetActive(false);
    }

    public void loadChongZhi()
    {
        // Opens the purchase page in the system browser and leaves the current scene unchanged.
        Application.OpenURL("http://game-portal.example/buy.html");
    }

    public void loadSheQu()
    {
        Application.OpenURL("http://game-portal.example/");
    }

    public void newlogin()
    {
        // Greets the name already held in mysql_conn.user; unlike login, this method runs no
        // query.
        string temp1 = "亲爱的 " + mysql_conn.user + " 您好~";
        information_welcome.GetComponent<Text>().text = temp1;

        panel_information.SetActive(true);
        panel_login.SetActive(false);
        panel_registered.SetActive(false);
        panel_query.SetActive(false);
        login_is_load = true; //设定为true，在其他组件能执行且不需要重新登录
    }

    //加载到选择模式的界面
    public void load_choose_mode()
    {
        panel_information.SetActive(false);
        panel_choose_mode.SetActive(true);
    }

    //登录
    public void login()
    {
        //从文本框中获取用户名和密码供查询
        mysql_conn.user = login_user_text.GetComponent<InputField>().text;
        // conn_query_login takes no arguments, so both credentials are placed in mysql_conn's
        // static fields before it is called.
        mysql_conn.password = login_password_text.GetComponent<InputField>().text;
        if (mysql_conn.conn_query_login())
        {
            mysql_conn.rand_color();
            panel_information.SetActive(true);
            panel_login.SetActive(false);
            panel_registered.SetActive(false);
            panel_query.SetActive(false);
            //该组件中添加欢迎信息
            string temp1 = "亲爱的 " + mysql_conn.user + " 您好~";
            mysql_conn.conn_query_information();
            information_welcome.GetComponent<Text>().text = temp1;
        }
        else
        {
            // On failure, only the password box is cleared, so the user name stays for another
            // try.
            login_password_text.GetComponent<InputField>().text = "";
        }
    }

    //进入注册界面
    public void to_registered()
    {
        mysql_conn.rand_color();
        panel_information.SetActive(false);
        panel_login.SetActive(false);
        panel_registered.SetActive(true);
        panel_query.SetActive(false);
    }

    //注册
    public void registered()
    {
        //从文本框中获取用户名和密码供注册
        mysql_conn.user = user_text.GetComponent<InputField>().text;
        mysql_conn.password = password_text.GetComponent<InputField>().text;
        // On success, the login scene is loaded again, which runs Start afresh; on failure,
        // nothing changes on screen.
        if (mysql_conn.conn_insert_registered())
        {
            SceneManager.LoadScene("login");
        }
    }

    //删除
    public void delete()
    {
        mysql_conn.delete_name = delete_name.GetComponent<InputField>().text;
        // After the delete, the registered list is queried again, but this method does not refresh
        // query_text.
        mysql_conn.conn_delete_registered();
        mysql_conn.conn_query_registered();
    }

    //查询
    public void query()
    {
        mysql_conn.rand_color();
        panel_information.SetActive(false);
        panel_login.SetActive(false);
        panel_registered.SetActive(false);
        panel_query.SetActive(true);
        mysql_conn.conn_query_registered();
        query_text.GetComponent<Text>().text = mysql_conn.ans;
        // mysql_conn.ans is emptied once it has been displayed, so it holds nothing until the next
        // query writes to it.
        mysql_conn.ans = "";
    }

    //查询界面返回到登录
    public void query_return_login()
    {
        mysql_conn.rand_color();
        panel_information.SetActive(false);
        panel_login.SetActive(true);
        panel_registered.SetActive(false);
        panel_query.SetActive(false);
    }
}
