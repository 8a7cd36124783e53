/*
 * Spins the object each frame by rotateSpeed degrees per second about its local axes.
 */
using UnityEngine;

public class ConstantRotator : MonoBehaviour {

	public Vector3 rotateSpeed;
	
	void Start () {
	
	}

	void Update () {
		transform.Rotate(rotateSpeed * Time.deltaTime);
	}
}
