using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Player two's copy of Throw_logic_manager: the Return key or control_player2_fire, its own power,
/// angle and start position, and bullets thrown by Charactor.Right.
/// </summary>
public class Throw_logic_manager2 : MonoBehaviour
{
    [Header("射击频率时间控制")]
    public float coldDown = 0.5f;
    public GameObject[] BulletDic;
    public BulletType type;

    public static float player_power = 0f;
    public static float player_angle = 0f;
    public static Vector3 player_throw_start_pos = Vector3.zero;

    [Header("按压时间控制")]
    public float minPressTime = 1f;
    public float maxPressTime = 2f;

    [Header("初始速度控制(v=a*pressTime+b)")]
    public float pressTime;
    public float a = 10;
    public float b = 10;

    private float coldDownTimer = 0;

    void GM()
    {
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            type = BulletType.FatBullet;
        }
    }

    void Update()
    {
        GM();
        if (coldDownTimer < coldDown)
        {
            coldDownTimer += Time.deltaTime;
        }
        else
        {
            if (Input.GetKey(KeyCode.Return) || Player_State_Logic.control_player2_fire == 1)
            {
                if (pressTime < maxPressTime)
                {
                    pressTime += Time.deltaTime;
                    if (pressTime < minPressTime)
                    {
                        pressTime = minPressTime;
                    }
                    player_angle = GetComponentInChildren<Line>().transform.eulerAngles.z + 90f;
                    player_power = a * pressTime + b;
                    player_throw_start_pos = transform.position;
                }
            }
            if (Input.GetKeyUp(KeyCode.Return) || Player_State_Logic.control_player2_fire == 2)
            {
                Player_State_Logic.control_player2_fire = 0;
                this.gameObject.GetComponent<AudioSource>().Play();
                GameObject G = Instantiate(BulletDic[(int)type],
                this.transform.position, Quaternion.identity);
                Throw_logic.Angle = player_angle;
                G.GetComponentInChildren<Throw_logic>().Power = player_power;
                G.GetComponentInChildren<Throw_logic>().host = Charactor.Right;

                if (type != BulletType.ThrowThing)
                {
                    if (SceneManager.GetActiveScene().name == "Game" || SceneManager.GetActiveScene().name == "Game3")
                    {
                        type = BulletType.ThrowThing;
                    }
                }
                pressTime = 0;

                coldDownTimer = 0f;
            }
        }
    }

    public void setBulletType(BulletType Type)
    {
        type = Type;
    }
}
