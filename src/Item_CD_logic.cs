using System.Collections.Generic;
using UnityEngine;

public class Item_CD_logic : Items
{
    public float reduceCD=0.2f;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
        {
            // Hiding the sprite and stopping the particles makes the pickup look gone. The object
            // stays alive so that Recover can finish.
            GameData.existItems.Remove(gameObject);
            ReduceCD(other.gameObject, reduceCD);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            GetComponentInChildren<ParticleSystem>().Stop();
            // Recover destroys the item once the cool-down is back; destroying it sooner would stop Recover.
            StartCoroutine(Recover(3f, reduceCD, other.gameObject));
        }
    }
}
