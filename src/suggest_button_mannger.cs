/*
 * Sends suggestions with the same insert-then-query flow as the chat screen, but with no load at
 * start and no refresh.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using MySql.Data.MySqlClient;

public class suggest_button_mannger : MonoBehaviour
{
    public GameObject chat_text;
    public GameObject send_text;
    public GameObject button_text;

    // Start is called before the first frame update
    void Start()
    {
        button_text.GetComponent<Text>().text = "发送";
        chat_text.GetComponent<RectTransform>().anchoredPosition = new Vector2(320, (float)0x3b9aca00);
    }

    // Update is called once per frame
    void Update()
    {
        // The label only ever becomes "send"; nothing resets it when the input empties.
        if (send_text.GetComponent<InputField>().text != "") button_text.GetComponent<Text>().text = "发送";
    }

    //按钮事件处理函数
    public void return_login()
    {
        SceneManager.LoadScene("login");
    }

    public void conn_send_message()
    {
        // The time and typed text are stored even when the input is empty, though an empty input
        // inserts nothing.
        mysql_conn.time_now = System.DateTime.Now.ToString();
        mysql_conn.message_body = send_text.GetComponent<InputField>().text;
        if (send_text.GetComponent<InputField>().text != "")
        {
            mysql_conn.conn_insert_chat();
            // Query again after the insert so the sent suggestion appears.
            mysql_conn.conn_query_chat();
            chat_text.GetComponent<Text>().text = mysql_conn.chat_message;
            chat_text.GetComponent<RectTransform>().anchoredPosition = new Vector2(320, (float)0x3b9aca00);
            // Clearing the input after sending keeps the same text from being inserted twice.
            send_text.GetComponent<InputField>().text = "";
        }

    }
}
