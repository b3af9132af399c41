/*
 * Charges and fires projectiles for the left character. Once coldDown seconds have passed, holding
 * Space or a control_player1_fire value of 1 grows pressTime and updates the static angle, power
 * and start position. Releasing Space or a value of 2 spawns the prefab for the current type,
 * passes on that angle and power, and resets the charge and cooldown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//二段力控制
public class Throw_logic_manager : MonoBehaviour
{
    [Header("射击频率时间控制")]
    public float coldDown = 0.5f;
    public GameObject[] BulletDic;
    public GameObject throw_thing;
    public GameObject throw_line;
    public float speed = 1.5f;
    public float Angle = 45.0f;
    public float Gravity = -10f;
    public BulletType type;

    public static float player_power = 0f;
    public static float player_angle = 0f;
    public static Vector3 player_throw_start_pos = Vector3.zero;

    [Header("按压时间控制")]
    public float minPressTime = 1f;
    public float maxPressTime = 2f;



    [Header("初始速度控制(v=a*pressTime+b)")]
    public float pressTime;
    public float a=10;
    public float b=10;

    private Vector3 MoveSpeed;
    private float dTime = 0;
    private Vector3 currentAngle;

    private float coldDownTimer = 0;

    void Start()
    {
    }

    /// <summary>
    /// Pressing 5 switches the next shot to FatBullet.
    /// </summary>
    void GM()
    {
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            type = BulletType.FatBullet;
        }
    }
    // Update is called once per frame
    void Update()
    {
        GM();
        // While cooling down, all input is ignored, including a key release.
        if(coldDownTimer< coldDown)
        {
            coldDownTimer += Time.deltaTime;
        }
        else
        {
            if (Input.GetKey(KeyCode.Space) || Player_State_Logic.control_player1_fire == 1)
            {
                if (pressTime < maxPressTime)
                {
                    pressTime += Time.deltaTime;
                    Player1LineChange.linetime = pressTime;
                    // The first held frame jumps to minPressTime. With a=10 and b=10 the power
                    // runs from 20 up to about 30; the last step can pass maxPressTime by one
                    // frame's time.
                    if (pressTime < minPressTime)
                    {
                        pressTime = minPressTime;
                    }

                    // The launch angle is the Line child's z rotation plus 90 degrees.
                    player_angle = GetComponentInChildren<Line>().transform.eulerAngles.z + 90f;
                    player_power = a * pressTime + b;
                    player_throw_start_pos = transform.position;
                }
            }
            if (Input.GetKeyUp(KeyCode.Space) || Player_State_Logic.control_player1_fire == 2)
            {
                Player_State_Logic.control_player1_fire = 0;
                Player1LineChange.linetime = 0f;
                this.gameObject.GetComponent<AudioSource>().Play();
                // The array is indexed by the enum's integer value, so its order must match
                // BulletType.
                GameObject G = Instantiate(BulletDic[(int)type],
                this.transform.position, Quaternion.identity);
                Throw_logic.Angle = player_angle;
                G.GetComponentInChildren<Throw_logic>().Power = player_power;
                G.GetComponentInChildren<Throw_logic>().host = Charactor.Left;

                // A special bullet reverts to ThrowThing after one shot only in the Game and Game3
                // scenes.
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
    public void setBulletType(BulletType Type) {
        type = Type;
    }

}
