/*
 * On touch by an object tagged Player, switches it to trace bullets, hides the sprite and
 * particles, and destroys the item one second later.
 */
using UnityEngine;

public class Item_Trace_logic : Items
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ChangeBullet(other.gameObject, BulletType.TraceBullet);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            GetComponentInChildren<ParticleSystem>().Stop();
            StartCoroutine(Dispose());
        }
    }
}
