/*
 * Destroys its GameObject once timeToLive seconds have passed since Start; Time.time is scaled, so
 * pausing holds the countdown.
 */
using UnityEngine;

public class TimedObjectDeath : MonoBehaviour {

	public float timeToLive;
	private float startTime;
	
	void Start () {
		startTime = Time.time;
	}
	
	void Update () {
		if (startTime + timeToLive <= Time.time) {
			Destroy (gameObject);
		}
	}
}
