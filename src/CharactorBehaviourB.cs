using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Player-two controller driven by the arrow keys or the control_player2 values in
/// Player_State_Logic; updateSpeed only fills newSpeed and never moves the controller itself.
/// </summary>
public class CharactorBehaviourB : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float jumpSpeed = 10f;
    public float gravity = 20f;
    /// <summary>
    /// 踩踏跳跃系数(剪刀石头布规则)
    /// </summary>
    public float stampJumpFactor = 0.7f;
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
    /// <summary>
    /// An empty spoon lowers hungry by one and freezes the character for a second; a full one adds
    /// one to weight.
    /// </summary>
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
    /// A disabled CharacterController neither moves nor collides, so this is one second of lost
    /// control.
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
        if (Input.GetKeyDown(KeyCode.UpArrow) || Player_State_Logic.control_player2_jump == 1)
        {
            if (cc.isGrounded == true)
            {
                GameObject go = Instantiate(jump, transform, false) as GameObject;
                go.transform.parent = go.transform.parent.parent;
                Destroy(go, 0.5f);
            }
        }
        if (Input.GetKey(KeyCode.RightArrow) || Player_State_Logic.control_player2_move == 1)
        {
            ox = 1f;
            if (cc.isGrounded == true)
            {
                right.SetActive(true);
            }
        }
        if (Input.GetKey(KeyCode.LeftArrow) || Player_State_Logic.control_player2_move == -1)
        {
            ox = -1f;
            if (cc.isGrounded == true)
            {
                left.SetActive(true);
            }
        }
        if (Input.GetKey(KeyCode.UpArrow) || Player_State_Logic.control_player2_jump == 1)
        {
            oy = 1f;
            left.SetActive(false);
            right.SetActive(false);
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow) || Player_State_Logic.control_player2_move == 0)
        {
            ox = 0f;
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
		// Holds up to 11 recent grounded flags. The check below reads the oldest one, so a jump
		// still counts about ten frames after leaving ground.
		if(q.Count > 10)
		{
			q.Dequeue();
		}
		q.Enqueue (cc.isGrounded);
		if (oy!=0 ||canjump) 
		{
			if (q.Dequeue () || cc.isGrounded) 
			{
				newSpeed.y = jumpSpeed;
			}
			// A stomp overrides a normal jump, e.g. 10 * 0.7 = 7.
			if (canjump) 
			{
				newSpeed.y = jumpSpeed*stampJumpFactor;
			}
			canjump = false;
			oy = 0;
		}
		// With gravity 20 at 60 fps, about 0.33 is removed per frame.
		newSpeed.y -=gravity * Time.deltaTime;
    }
}
