using UnityEngine;

public class Rotate : MonoBehaviour {
	private Vector3 angle;
	void Start () {
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 100 degrees per second around Y, independent of frame rate.
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
