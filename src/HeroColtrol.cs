using UnityEngine;

/// <summary>
/// Side-scroller movement on a 3D Rigidbody; only X and Y velocity are written.
/// </summary>
public class HeroColtrol : MonoBehaviour
{
    private Rigidbody HeroRd;
    public float MoveSpeed;
    public float JumpHeight;
    private bool jump_down;
    private void Awake()
    {
        HeroRd = transform.GetComponent<Rigidbody>();
    }

    // A key-down lasts one frame and FixedUpdate does not run every frame, so it is kept until the next step.
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space)) jump_down = true;
    }

    private void FixedUpdate()
    {
        float x = Input.GetAxis("Horizontal");
        // With no horizontal input the existing X velocity is kept rather than zeroed.
        if (!x.Equals(0))
        {
            HeroRd.velocity = new Vector2(x * MoveSpeed, HeroRd.velocity.y);
        }
        if (jump_down)
        {
            jump_down = false;
            // A jump is allowed only when vertical velocity is exactly zero, standing in for a
            // ground check.
            if (HeroRd.velocity.y.Equals(0f))
            {
                HeroRd.velocity = new Vector2(HeroRd.velocity.x, JumpHeight);
            }
        }
    }
}
