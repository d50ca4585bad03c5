/*
 * Keeps a status bar sprite floating one unit above the parent's hips bone and facing the camera.
 * It sets the draw order from the bone's depth so nearer bars draw over farther ones, with the HP
 * bar always one layer above its own bar.
 */
using UnityEngine;

public class StatusBarDisplay : MonoBehaviour {

	private Transform target;
	private SpriteRenderer statusBar;

	public SpriteRenderer hpBar;
	private SpriteRenderer cover;
	
	// Use this for initialization
	void Start () {
		statusBar = GetComponent<SpriteRenderer>();
		target = transform.parent.Find("mixamorig:Hips").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Depth becomes sort order, so a z of 1.23 gives -12; larger z sorts lower.
		statusBar.sortingOrder = -Mathf.RoundToInt(target.position.z * 10);
		hpBar.sortingOrder = statusBar.sortingOrder + 1;
	}

	public void LateUpdate () {
		// Runs after animation has moved the bone, and keeps the bar's own z.
		transform.position = new Vector3(target.position.x, target.position.y + 1, transform.position.z);
		transform.rotation = Camera.main.transform.rotation;
	}
}
