using UnityEngine;
using UnityEngine.SceneManagement;

public class follow_throw_thing : MonoBehaviour {
    public Transform g1;
	// Use this for initialization
	void Start () {
        // Resolved once at Start, so a Throw_logic child must already exist under the parent.
        g1 = transform.parent.GetComponentInChildren<Throw_logic>().transform;
    }
	
	// Update is called once per frame
	void Update () {
        // Copies position only; rotation stays its own.
        gameObject.GetComponent<Transform>().position = g1.position;
    }
}
