/*
 * Moves a CharacterController character in a fixed-z plane. getInput turns arrow keys or the
 * shared Player_State_Logic control values into ox and oy, updateSpeed turns those into the
 * velocity newSpeed, and move applies it with cc.Move. Start must run first, since it sets cc and
 * pt. Spoon and bullet hits disable the controller for one second through Dizzy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CharactorBehaviourB : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float jumpSpeed = 10f;
    public float gravity = 20f;
    /// <summary>
    /// 踩踏跳跃系数(剪刀石头布规则)
    /// </summary>
    public float stampJumpFactor = 0.7f;
	/// <summary>
	/// Holds recent isGrounded values, at most 11 after each enqueue; the oldest one lets a jump
	/// start up to about ten frames after leaving the ground.
	/// </summary>
	Queue <bool> q = new Queue <bool> ();
    public float weight;
	public float hungry;
	public float fat;
	public float zAxis;
    public float ox;
    public float oy;
    public GameObject left;
    public GameObject right;
    public GameObject jump;
    public void HitBySpoon(bool isSpoonEmpty) 
	{
        if (isSpoonEmpty == true)
        {
            hungry -= 1f;
            StartCoroutine(Dizzy(cc));
            
        }
        else 
        {
            weight += 1f;
        }
	}
    /// <summary>
    /// Overlapping stuns do not add up: hits at 0 s and 0.5 s both end when the first coroutine
    /// re-enables the controller at 1 s.
    /// </summary>
    private IEnumerator Dizzy(CharacterController cc)
    {
        cc.enabled = false;
        yield return new WaitForSeconds(1);
        cc.enabled = true;
    }
    protected bool canjump;
    protected Transform pt;
    protected CharacterController cc;
    protected void getInput()
    {
        getInput(KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.RightArrow, Player_State_Logic.control_player2_jump, Player_State_Logic.control_player2_move);
    }
    /// <summary>
    /// The stop check comes first, so a held key still moves while the control value is 0.
    /// </summary>
    protected void getInput(KeyCode up_key, KeyCode left_key, KeyCode right_key, int control_jump, int control_move)
    {
        if (Input.GetKeyUp(left_key) || Input.GetKeyUp(right_key) || control_move == 0)
        {
            ox = 0f;
            left.SetActive(false);
            right.SetActive(false);
        }
        if (Input.GetKeyDown(up_key) || control_jump == 1)
        {
            if (cc.isGrounded == true)
            {
                // The effect is created at the character, then moved up to its parent so it stays
                // where the jump began instead of following; it is destroyed after 0.5 s.
                GameObject go = Instantiate(jump, transform, false);
                go.transform.parent = go.transform.parent.parent;
                Destroy(go, 0.5f);
            }
        }
        if (Input.GetKey(right_key) || control_move == 1)
        {
            ox = 1f;
            if (cc.isGrounded == true)
            {
                right.SetActive(true);
            }
        }
        // Left is checked after right, so holding both keys gives ox = -1.
        if (Input.GetKey(left_key) || control_move == -1)
        {
            ox = -1f;
            if (cc.isGrounded == true)
            {
                left.SetActive(true);
            }
        }
        if (Input.GetKey(up_key) || control_jump == 1)
        {
            oy = 1f;
            left.SetActive(false);
            right.SetActive(false);
        }
    }
    protected Vector3 newSpeed;
    protected void updateSpeed()
	{
		//各角色的平面坐标应当相同
		newSpeed = pt.position;
        newSpeed.z = zAxis;
        pt.position = newSpeed;
		newSpeed = cc.velocity;

        newSpeed.z = 0;

		newSpeed.x = ox * moveSpeed;
		if(q.Count > 10)
		{
			q.Dequeue();
		}
		q.Enqueue (cc.isGrounded);
		if (oy!=0 ||canjump) 
		{
			// Dequeue never finds the queue empty, because a value was just added.
			if (q.Dequeue () || cc.isGrounded) 
			{
				newSpeed.y = jumpSpeed;
			}
			// canjump forces a bounce even in the air; with the defaults it gives 10 * 0.7 = 7
			// instead of 10.
			if (canjump) 
			{
				newSpeed.y = jumpSpeed*stampJumpFactor;
			}
			canjump = false;
			oy = 0;
		}
		// Gravity is subtracted from the last actual velocity each frame, so falling speed builds
		// up, e.g. 20 * 0.02 s = 0.4 per frame.
		newSpeed.y -=gravity * Time.deltaTime;
    }
    void Start()
    {
        cc = GetComponent<CharacterController>();
        pt = transform;
    }
    protected void move()
    {
        updateSpeed();
        cc.Move(newSpeed * Time.deltaTime);
    }
    /// <summary>
    /// Shows the jump effect on the character for half a second.
    /// </summary>
    public IEnumerator EatHPItem()
    {
        GameObject go = Instantiate(jump, transform, false);
        yield return new WaitForSeconds(0.5f);
        Destroy(go);
    }
    /// <summary>
    /// Stuns the character as an empty spoon does. The stun runs on the character, so it ends even
    /// when the bullet that started it is gone.
    /// </summary>
    public IEnumerator AimedByBullet()
    {
        StartCoroutine(Dizzy(cc));
        yield break;
    }
}
