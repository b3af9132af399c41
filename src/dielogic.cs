/*
 * When a Player-tagged collider enters this trigger, reloads the active scene. If the local player
 * id is 1, it first sends a message through Socket_Manager that carries the room id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class dielogic : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
    public string diescensename = "Game";
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if(Player_State_Logic.self_player_id == 1)
            {
                Socket_Manager.sendMessage("3#" + mysql_conn.selfRoomId + "#1#10");
            }
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
