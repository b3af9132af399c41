/*
 * Each frame, while any Platform-layer collider lies within sphereRadius of this object, it turns
 * player collisions on or off for each platform found around OverlapSphereCube.
 */
using UnityEngine;

public class CubeIsTrigger : MonoBehaviour {

    // Use this for initialization  
    public float sphereRadius = 2;
    public Collider player;
    public Transform OverlapSphereCube;
    void Start()
    {

    }

    // Update is called once per frame  
    void Update()
    {
        Debug.Log(Physics.CheckSphere(transform.position, sphereRadius, 1 << LayerMask.NameToLayer("Platform")));
        if (Physics.CheckSphere(transform.position, sphereRadius, 1 << LayerMask.NameToLayer("Platform")))
        {
            Collider[] cols = Physics.OverlapSphere(OverlapSphereCube.position, sphereRadius, 1 << LayerMask.NameToLayer("Platform"));
            Debug.Log(cols.Length);
            if (cols.Length == 0) return;
            for (int i = 0; i < cols.Length; i++)
            {
                // A non-negative dot product means this object is on or in front of the platform's
                // forward side, so the platform keeps colliding with the player; behind it, they
                // pass through.
                if (Vector3.Dot(cols[i].transform.forward, (transform.position - cols[i].transform.position)) >= 0f) //判断当前碰撞体和触发球之间法线夹角是否大于90
                {
                    Physics.IgnoreCollision(cols[i], player, false);
                }
                else Physics.IgnoreCollision(cols[i], player, true);
            }
        }
    }
}
