/*
 * Runs a chat screen through static members of mysql_conn. Start loads the chat into chat_text.
 * Update labels the button "send" when the input has text and "refresh" when it is empty. The
 * button handler either inserts the message and reloads, or only reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using MySql.Data.MySqlClient;

public class start_button_mannger : MonoBehaviour
{
    public GameObject chat_text;
    public GameObject send_text;
    public GameObject button_text;
    
    // Start is called before the first frame update
    void Start()
    {
        // This prompt lasts one frame, because Update overwrites the label every frame.
        button_text.GetComponent<Text>().text = "请输入";
        mysql_conn.conn_query_chat();
        chat_text.GetComponent<Text>().text = mysql_conn.chat_message;
        chat_text.GetComponent<RectTransform>().anchoredPosition = new Vector2(320, (float)0x3b9aca00);
    }

    // Update is called once per frame
    void Update()
    {
        if(send_text.GetComponent<InputField>().text!="") button_text.GetComponent<Text>().text = "发送";
        else button_text.GetComponent<Text>().text = "刷新";
    }

    //按钮事件处理函数
    public void return_login()
    {
        SceneManager.LoadScene("login");
    }

    public void conn_send_message()
    {
        // The time and body are written before the check, so they are updated even on a refresh.
        mysql_conn.time_now = System.DateTime.Now.ToString();
        mysql_conn.message_body = send_text.GetComponent<InputField>().text;
        // An empty input inserts nothing; pressing refresh only queries the chat again.
        if (send_text.GetComponent<InputField>().text != "")
        {
            mysql_conn.conn_insert_chat();
            mysql_conn.conn_query_chat();
            chat_text.GetComponent<Text>().text = mysql_conn.chat_message;
            // The input is cleared only after a successful branch, which also flips the label back
            // to "refresh" on the next frame.
            chat_text.GetComponent<RectTransform>().anchoredPosition = new Vector2(320, (float)0x3b9aca00);
            send_text.GetComponent<InputField>().text = "";
        }
        else
        {
            mysql_conn.conn_query_chat();
            chat_text.GetComponent<Text>().text = mysql_conn.chat_message;
        }
    }
}
