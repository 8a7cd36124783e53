/*
 * Pulses a Light's intensity down and up like a flame. It lerps from a random maximum to a random
 * minimum, then back, and each leg takes a random time. At each turn only the endpoint of the next
 * leg is re-rolled, so every leg starts at the value the previous one ended on.
 */
using UnityEngine;

public class FireFlickerer : MonoBehaviour {

	public float minMin;
	public float maxMin;
	public float minMax;
	public float maxMax;
	public float minFlickerTime;
	public float maxFlickerTime;
	private Light fireLight;
	private bool flickeringDown; //if we're flickering down or up (flame light pulses up and down)
	private float nextMin;
	private float nextMax;
	private float nextFlickerTime;
	private float flickerStartTime;
	
	void Start () {
		fireLight = GetComponent<Light>();
		if (fireLight == null) {
			print ("FireFlickerer on " + name + " expected a Light but didn't find one!");
		}
		nextMin = getNextMin();
		nextMax = getNextMax();
		nextFlickerTime = getNextFlickerTime();
		fireLight.intensity = nextMax;
		flickeringDown = true;
		flickerStartTime = Time.time;
	}
	
	void Update () {
		if (flickeringDown) { //go from max to min
			// The fraction grows from 0 to 1 over nextFlickerTime, and Lerp clamps past 1. For
			// example, 0.3 s into a 0.6 s leg, the intensity is halfway between nextMax and
			// nextMin.
			fireLight.intensity = Mathf.Lerp(nextMax, nextMin, (Time.time - flickerStartTime) / nextFlickerTime);
			if (Time.time >= flickerStartTime + nextFlickerTime) { //then go back up 
				flickeringDown = false;
				nextMax = getNextMax();
				nextFlickerTime = getNextFlickerTime();
				flickerStartTime = Time.time;
			}
		} else { //go from min to max
			fireLight.intensity = Mathf.Lerp(nextMin, nextMax, (Time.time - flickerStartTime) / nextFlickerTime);
			if (Time.time >= flickerStartTime + nextFlickerTime) { //then go back down 
				flickeringDown = true;
				nextMin = getNextMin();
				nextFlickerTime = getNextFlickerTime();
				flickerStartTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Random.Range with floats can return either bound, so a leg may end exactly at minMin or
	/// maxMin.
	/// </summary>
	private float getNextMin() {
		return Random.Range(minMin, maxMin);
	}
	
	private float getNextMax() {
		return Random.Range(minMax, maxMax);
	}
	
	private float getNextFlickerTime() {
		return Random.Range(minFlickerTime, maxFlickerTime);
	}
}
