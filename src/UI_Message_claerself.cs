using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box: MessageBox is called from the socket thread, so it only keeps the text; the box
/// shows it in its Text and clears it after a few seconds.
/// </summary>
public class UI_Message_claerself : MonoBehaviour
{
    private static string message = "";
    private float timer = 0f;

    public static void MessageBox(string temp)
    {
        message = temp;
    }

    void Update()
    {
        if (message != "")
        {
            GetComponent<Text>().text = message;
            message = "";
            timer = 3f;
        }
        else if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                GetComponent<Text>().text = "";
            }
        }
    }
}
