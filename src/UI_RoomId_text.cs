using UnityEngine;
using UnityEngine.UI;

public class UI_RoomId_text : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        // Rewritten every physics step, so room id changes show up unprompted.
        GetComponent<Text>().text = "房间号："+mysql_conn.selfRoomId;
    }
}
