/*
 * Spawns random pickup items at fixed positions on the current map. Start fills one position list
 * per map and the item prefab list, then picks the active list by scene name. Every deltTime
 * seconds, Update may roll for a new item, but only when no Items component is left in the scene
 * and self_player_id is 1. The chosen item and position are sent as a socket message rather than
 * spawned here. Instantiation happens in Update whenever the static isCreat flag is set, using the
 * static item_pos and postion_pos indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemsSpawn : MonoBehaviour
{
    //道具生成概率
    public float generatProbility = 0.2f;
    //秒数
    public float deltTime = 5f;
    //场上最多存在多少物品
    public int maxExistItem = 5;
    private string pSpecifier = string.Format("{0}{1}", "F", 3);

    public static List<Vector3> use_pos = new List<Vector3>();
    public static List<Vector3> rand_pos1 = new List<Vector3>();
    public static List<Vector3> rand_pos2 = new List<Vector3>();
    public GameObject[] creat_game;
    public static List<GameObject> AllItem = new List<GameObject>();

    public static bool isCreat = false;
    public static int item_pos = 0;
    public static int postion_pos = 0;
    public bool isHave = false;  //场上是否已经有道具了

    private float timer=0.0f;

    private Transform tr1;
    // Start is called before the first frame update
    void Start()
    {
        rand_pos1.Add(new Vector3(-7.541119f,9.8f,-0.16f));
        rand_pos1.Add(new Vector3(9.41f, 9.9f, -0.16f));
        rand_pos1.Add(new Vector3(-9.68f,16f,-0.16f));
        rand_pos1.Add(new Vector3(3.06f, 20.57f, -0.16f));
        rand_pos1.Add(new Vector3(13.91f, 15.74f, -0.16f));
        rand_pos1.Add(new Vector3(1.87f, 10.36f, -0.16f));
        AllItem.Add(creat_game[0]);
        AllItem.Add(creat_game[1]);
        AllItem.Add(creat_game[2]);
        AllItem.Add(creat_game[3]);

        rand_pos2.Add(new Vector3(-5.03f, 10.52f, 0f));
        rand_pos2.Add(new Vector3(10.35f, 13.68f, 0f));
        rand_pos2.Add(new Vector3(-13.94f, 15.88f, 0f));
        rand_pos2.Add(new Vector3(1.41f, 19.8f, 0f));
        rand_pos2.Add(new Vector3(16.6f, 24.57f, 0f));
        rand_pos2.Add(new Vector3(-5.56f, 2.919f, 0f));
        rand_pos2.Add(new Vector3(27.6f, 24.21f, 0f));
        tr1 = gameObject.GetComponent<Transform>();
        use_pos = SceneManager.GetActiveScene().name == "Game3" ? rand_pos2 : rand_pos1;
    }

    // Update is called once per frame
    void Update()
    {
        if(isCreat == true)
        {
            // item_pos must be below AllItem.Count and postion_pos below use_pos.Count, or the
            // indexing throws.
            Instantiate(AllItem[item_pos],use_pos[postion_pos],Quaternion.identity);
            isCreat= false;
        }
        if(timer > deltTime)
        {
            //道具被拾取销毁后 场上就没有道具了
            if (FindObjectOfType<Items>() == null) isHave = false;
            //产生道具
            if (isHave==false&&IsCreatItem()&&Player_State_Logic.self_player_id == 1)
            {
                CreatItem();
                // isHave is false at this point, so this sets it to true until a later check finds
                // no item left.
                isHave = !isHave;
            }
            timer = 0.0f;
        }
        timer += Time.deltaTime;
    }

    private void CreatItem()
    {
        int MaxLength = AllItem.Count;
        // Integer Random.Range excludes the upper bound, so four prefabs give 0 to 3. In scenes
        // other than Game and Game3, rand_pos stays 0.
        int rand_item_pos = Random.Range(0, MaxLength);
        int rand_pos = 0;
        if (SceneManager.GetActiveScene().name == "Game")
        {
            use_pos = rand_pos1;
            rand_pos = Random.Range(0,rand_pos1.Count);
        }else if(SceneManager.GetActiveScene().name == "Game3")
        {
            use_pos = rand_pos2;
            rand_pos = Random.Range(0, rand_pos2.Count);
        }
        Socket_Manager.sendMessage("3#" + mysql_conn.selfRoomId + "#0#" + rand_item_pos + "#" + rand_pos);

    }

    private bool IsCreatItem()
    {
        float randomNumber = Random.Range(0f, 1f);
        // With generatProbility 0.2, about one roll in five succeeds, so at deltTime 5 a free slot
        // gets an item roughly every 25 seconds.
        return randomNumber <= generatProbility;
    }

}
