/*
 * On touch by an object tagged Player, switches it to HP bullets, hides the item, plays the pickup
 * effect and destroys the item one second later.
 */
using UnityEngine;

public class Item_HP_logic : Items
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ChangeBullet(other.gameObject,BulletType.HPBullet);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            GetComponentInChildren<ParticleSystem>().Stop();
            StartCoroutine(Dispose());
            PlayEffects(other);
        }
    }
}
