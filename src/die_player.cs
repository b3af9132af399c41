/*
 * Sets the stored fat value to 0 for whichever player enters this trigger, matched by the name
 * PlayerLeft or PlayerRight.
 */
using UnityEngine;

public class die_player : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "PlayerLeft")
        {
            GameData.player1FatValue = 0;
        }

        if (other.name == "PlayerRight")
        {
            GameData.player2FatValue = 0;
        }
    }
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
