using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD: both players' fat values and win counts, and the winner once a win flag is set.
/// </summary>
public class UIMannger : MonoBehaviour
{
    public static int player1_win_count = 0;
    public static int player2_win_count = 0;

    void Update()
    {
        string temp = "1P体重：" + GameData.player1FatValue + " 胜场：" + player1_win_count
            + "\n2P体重：" + GameData.player2FatValue + " 胜场：" + player2_win_count;
        if (mysql_conn.player1_win_flag)
        {
            temp += "\n1P获胜";
        }
        if (mysql_conn.player2_win_flag)
        {
            temp += "\n2P获胜";
        }
        GetComponent<Text>().text = temp;
    }
}
