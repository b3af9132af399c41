/*
 * When a Player-tagged collider enters, passes it and BigBullet to ChangeBullet, hides the sprite
 * and particles, then runs Dispose.
 */
using UnityEngine;

public class Item_BigBullet : Items
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            
            ChangeBullet(other.gameObject, BulletType.BigBullet);
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponentInChildren<ParticleSystem>().Stop();
            StartCoroutine(Dispose());
        }
    }
}
