/*
 * Swings the object back and forth about its z axis on each physics step. The starting direction
 * depends on whether a CharactorA is on the object or one of its parents.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
    public float speed = 1f;
    [Range(0,89)] public int smallAngle = 30;
    [Range(91, 180)] public int bigAngle = 150;

    private bool flag = true;
    Vector3 dir = Vector3.back;
    void FixedUpdate()
    {
        if(GetComponentInParent<CharactorA>()!=null)
        {
            if (flag)
                transform.Rotate(dir * speed);
            else
                transform.Rotate(-dir * speed);
            // The defaults 30 and 150 give bounds of 60 and 300, so the swing stays within about
            // 60 degrees either side of zero and reverses when it crosses either edge.
            if (transform.eulerAngles.z > (90- smallAngle) && transform.eulerAngles.z < (450- bigAngle))
            {
                flag = !flag;
                return;
            }
        }
        else
        {
            if (flag)
                transform.Rotate(-dir  * speed);
            else
                transform.Rotate(dir  * speed);
            if (transform.eulerAngles.z > (90- smallAngle) && transform.eulerAngles.z < (450- bigAngle))
            {
                flag = !flag;
               
            }
        }
        
    }

}
