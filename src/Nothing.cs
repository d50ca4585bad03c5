using UnityEngine;

public class Nothing : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Logs every frame and needs a Collider on this object.
		Debug.Log (GetComponent<Collider>().transform.position);
	}
}
