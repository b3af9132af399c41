using UnityEngine;
using UnityEngine.SceneManagement;
public class destroyself : MonoBehaviour {

    public Transform g1;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// If g1 is at y 5, this object is removed once its y passes 3.
		if (g1.position.y - 2 < gameObject.GetComponent<Transform>().position.y)
        {
            Destroy(gameObject);
        }
	}
}
