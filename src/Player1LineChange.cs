using UnityEngine;

/// <summary>
/// Player one's power bar: grows with the charge time, back at 0 once the throw is made.
/// </summary>
public class Player1LineChange : MonoBehaviour
{
    public static float linetime = 0f;

    void Update()
    {
        transform.localScale = new Vector3(linetime, 1f, 1f);
    }
}
