using UnityEngine;

public class girl_animator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Triggers once per release of Return, looking up the Animator each time.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            gameObject.GetComponentInChildren<Animator>().SetTrigger("hand");
        }
	}
}
