using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The statics persist across scene reloads and must be reset explicitly between rounds.
/// </summary>
public class GameData : MonoBehaviour {
    
    // 玩家重量数值
    public static int player1FatValue = 0;
    public static int player2FatValue = 0;

    // 存在场景中的道具
    public static List<GameObject> existItems = new List<GameObject>();

    public static int player1Choose = 1; // 1加速，2加大子弹，3小圆环
    public static int player2Choose = 3;

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
}
