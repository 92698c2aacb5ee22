/*
 * Spins the object about z at 90 degrees per second, in a random direction.
 */
using UnityEngine;

public class StarRotation : MonoBehaviour {
	private float rotationSign;

	void Start() {
		rotationSign = Random.value < 0.5f ? -1f : 1f;
	}
	
	void Update () {
		transform.Rotate(new Vector3(0, 0, 90) * rotationSign * Time.deltaTime);
	}
}
