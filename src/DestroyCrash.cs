/*
 * Destroys any object entering this trigger unless it is tagged Player.
 */
using UnityEngine;

public class DestroyCrash : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Player")
        {
            Destroy(other.gameObject);
        }
    }
}
