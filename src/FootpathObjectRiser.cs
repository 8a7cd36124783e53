/*
 * Raises any collider entering this trigger by riseAmount along its local up, and lowers it by the
 * same amount when it leaves.
 */
using UnityEngine;

public class FootpathObjectRiser : MonoBehaviour {

	public float riseAmount;
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		other.transform.Translate(riseAmount * Vector3.up);
	}
	
	void OnTriggerExit (Collider other) {
		other.transform.Translate(riseAmount * Vector3.down);
	}
}
