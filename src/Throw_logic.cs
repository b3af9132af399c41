/*
 * Moves a thrown projectile along a curved path and reports player hits over the socket. Start
 * turns the static Angle and Power into a launch velocity, and FixedUpdate adds a gravity term
 * that grows with elapsed time and tilts the object to its direction of travel, until CloseGravity
 * sets throw_flag to 0. When a Player-tagged collider enters the trigger, hit sends a '#'-joined
 * message picked by the side hit and the BulletType. It then shows the kick effect, hides the
 * sprite and particles, and destroys the parent after two seconds.
 */
using UnityEngine;

public class Throw_logic : MonoBehaviour
{
    public Charactor host;

    /// <summary>
    /// Static, so all projectiles share one value; Start reads it once, so a value set in the same
    /// frame right after Instantiate still applies to that projectile.
    /// </summary>
    public static float Angle = 180;
    public float fatfac = 0.05f;

    public int throw_flag = 1;
    public float Power = 10f;
    public float Gravity = -10f;
    private Vector3 GritySpeed = Vector3.zero;

    public BulletType type;

    public GameObject Effect_kick;

    /// <summary>
    /// Starts false and is set true only in OnTriggerExit, so a projectile must first leave a
    /// player's trigger, such as its thrower's, before it can hit.
    /// </summary>
    private bool canDo;
    private Vector3 MoveSpeed;
    private float dTime = 0;
    private Vector3 currentAngle;
    // Use this for initialization
    void Start()
    {
        // Rotates the unit x vector about z by Angle; with Angle 180 and Power 10 the velocity is
        // (-10, 0, 0).
        MoveSpeed = Quaternion.Euler(new Vector3(0, 0, Angle)) * Vector3.right * Power;
        currentAngle = Vector3.zero;
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        // The vertical gravity speed is Gravity times elapsed time; with Gravity -10 and a 0.02
        // step it reaches -1 after five steps. Atan gives a tilt between -90 and 90 degrees, so
        // velocities (10, 1) and (-10, -1) both give about 5.7.
        if (throw_flag == 1)
        {
            //以Y速度建立重力。使抛射角为曲线
            GritySpeed.y = Gravity * (dTime += Time.fixedDeltaTime);
            //与X速度相加计算出当前position（每帧）
            this.transform.position += (MoveSpeed + GritySpeed) * Time.fixedDeltaTime;
            //根据 Atan（Y速度 / X速度） 计算角度
            currentAngle.z = (Mathf.Atan((MoveSpeed.y + GritySpeed.y) / MoveSpeed.x) * Mathf.Rad2Deg);
            //如上Y速随时间增大，角度也会是变化的曲线
            transform.eulerAngles = currentAngle;
        }

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && canDo)
        {
            // The isCharactorA flag is true only for a collider named PlayerLeft.
            hit(other.name == "PlayerLeft" , other);
            Effect_kick.GetComponent<Transform>().position = this.gameObject.GetComponent<Transform>().position;
            Effect_kick.SetActive(true);
            transform.parent.GetComponentInChildren<SpriteRenderer>().enabled = false;
            transform.parent.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
            // canDo is cleared below so the two-second wait before destruction cannot produce a
            // second hit.
            Destroy(transform.parent.gameObject,2f);
            canDo = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            canDo = true;
        }
    }

    //脱手后失去重力
    public void CloseGravity()
    {
        // Nothing in this class sets it back to 1, so movement stops for good.
        throw_flag = 0;   
    }

    private string temp;

    /// <summary>
    /// The first branch runs only when PlayerLeft is hit and the local player id is 1; every other
    /// hit goes to the second. The two branches differ only in the third field, 1 or 2, and the
    /// last field is 1 to 5 by type. For example, BigBullet in the first branch sends
    /// "3#&lt;room&gt;#1#4#2". A type with no case sends nothing.
    /// </summary>
    private void hit(bool isCharactorA, Collider other)
    {
       if(isCharactorA && Player_State_Logic.self_player_id == 1)
        {
            switch (type)
            {
                case BulletType.ThrowThing: 
                {
                    temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 1 + "#" + 4 + "#" + 1;
                    Socket_Manager.sendMessage(temp);
                }break;
                case BulletType.BigBullet:
                {
                    temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 1 + "#" + 4 + "#" + 2;
                    Socket_Manager.sendMessage(temp);
                }break;
                case BulletType.HPBullet:
                {
                    temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 1 + "#" + 4 + "#" + 3;
                    Socket_Manager.sendMessage(temp);
                }break;
                case BulletType.TraceBullet:
                {
                    temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 1 + "#" + 4 + "#" + 4;
                    Socket_Manager.sendMessage(temp);
                }break;
                case BulletType.FatBullet:
                {
                    temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 1 + "#" + 4 + "#" + 5;
                    Socket_Manager.sendMessage(temp);
                }break;
            }


        }
        else
        {
            switch (type)
            {
                case BulletType.ThrowThing:
                    {
                        temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 2 + "#" + 4 + "#" + 1;
                        Socket_Manager.sendMessage(temp);
                    }
                    break;
                case BulletType.BigBullet:
                    {
                        temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 2 + "#" + 4 + "#" + 2;
                        Socket_Manager.sendMessage(temp);
                    }
                    break;
                case BulletType.HPBullet:
                    {
                        temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 2 + "#" + 4 + "#" + 3;
                        Socket_Manager.sendMessage(temp);
                    }
                    break;
                case BulletType.TraceBullet:
                    {
                        temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 2 + "#" + 4 + "#" + 4;
                        Socket_Manager.sendMessage(temp);
                    }
                    break;
                case BulletType.FatBullet:
                    {
                        temp = "3" + "#" + mysql_conn.selfRoomId + "#" + 2 + "#" + 4 + "#" + 5;
                        Socket_Manager.sendMessage(temp);
                    }
                    break;
            }
        }
            
    }


}
