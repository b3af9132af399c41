/*
 * Base class for pickup items, with helpers that apply an effect to whichever player touched the
 * item. Each helper picks the player's data by object name: "PlayerLeft" uses Throw_logic_manager
 * or player1FatValue, and any other name uses Throw_logic_manager2 or player2FatValue. Recover and
 * Dispose run on the item itself and end by destroying its game object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Items : MonoBehaviour
{
    public void ReduceCD(GameObject player, float CD)
    {
        if (player.name == "PlayerLeft")
        {
            Throw_logic_manager temp = player.GetComponent<Throw_logic_manager>();
            // The result is clamped at zero, so with coldDown 0.1 and CD 0.2 it becomes 0 rather
            // than -0.1.
            temp.coldDown = Mathf.Max(temp.coldDown - CD, 0);
        }
        else
        {
            Throw_logic_manager2 temp = player.GetComponent<Throw_logic_manager2>();
            temp.coldDown = Mathf.Max(temp.coldDown - CD, 0);
        }
    }
    /// <summary>
    /// Adds CD back in full after t seconds and then destroys the item; the coroutine runs on the
    /// item, so the item must stay alive until it finishes.
    /// </summary>
    protected IEnumerator Recover(float t, float CD, GameObject player)
    {
        print("start");
        yield return new WaitForSeconds(t);
        if (player.name == "PlayerLeft")
        {
            player.GetComponent<Throw_logic_manager>().coldDown += CD;
        }
        else
        {
            player.GetComponent<Throw_logic_manager2>().coldDown += CD;
        }
        print("end");
        Destroy(gameObject);
    }

    public void Cure(GameObject player, float HP)
    {
        if (player.name == "PlayerLeft")
        {
            // The value is capped at 5 and the int cast truncates, so 3 plus 1.5 stores 4.
            GameData.player1FatValue = (int)Mathf.Min(GameData.player1FatValue + HP, 5);
        }
        else
        {
            GameData.player2FatValue = (int)Mathf.Min(GameData.player2FatValue + HP, 5);
        }
    }

    public void ChangeBullet(GameObject player, BulletType Type)
    {
        if (player.name == "PlayerLeft")
        {
            player.GetComponent<Throw_logic_manager>().setBulletType(Type);
        }
        else
        {
            player.GetComponent<Throw_logic_manager2>().setBulletType(Type);
        }
    }

    protected void PlayEffects(Collider other)
    {
        // Both checks run, and the EatHPItem coroutines are started on this item rather than on
        // the player.
        if(other.GetComponent<CharactorA>() != null)
        {
            StartCoroutine(other.GetComponent<CharactorA>().EatHPItem());
        }
        if (other.GetComponent<CharactorB>() != null)
        {
            StartCoroutine(other.GetComponent<CharactorB>().EatHPItem());
        }
    }

    public IEnumerator Dispose()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
