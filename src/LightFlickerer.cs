/*
 * Makes a Light blink at irregular times. It stays on for a random time, fades to zero over a
 * random duration, stays off for a random time, then fades up to a new random intensity. That
 * intensity lies between defaultIntensity times the lower and upper multipliers. Each frame Update
 * handles one state: fading off, fading on, or waiting, with turnedOn or turnedOff marking which
 * switch comes next.
 */
using UnityEngine;

public class LightFlickerer : MonoBehaviour {

	private float defaultIntensity;
	
	public float maxOnTime;
	public float maxOffTime;
	
	public float maxSwitchingOnTime;
	public float maxSwitchingOffTime;
	
	public float brightnessLowerBoundMulti;
	public float brightnessUpperBoundMulti;
	
	private Light flickeree;
	
	private float nextOffTime;
	private float nextOffDuration;
	
	private float nextOnTime;
	private float nextOnDuration;
	
	private float nextOnIntensity;
	private float minIntensity;
	private float maxIntensity;
	
	private bool turningOff;
	private bool turningOn;
	private bool turnedOff;
	private bool turnedOn;
	
	void Start () {
		flickeree = GetComponent<Light>();
		if (flickeree == null) {
			print ("LightFlickerer on " + name + " expected a Light but didn't find one!");
		}
		defaultIntensity = flickeree.intensity;
		minIntensity = defaultIntensity * brightnessLowerBoundMulti;
		maxIntensity = defaultIntensity * brightnessUpperBoundMulti;
		// The first switch-off comes at a random moment within maxOnTime of starting.
		nextOffTime = Time.time + (Random.value * maxOnTime);
		nextOnIntensity = defaultIntensity;
		turnedOff = false;
		turnedOn = true;
		turningOff = false;
		turningOn = false; 
	}
	
	void Update () {
		if (turningOff) {
			// Fades from the last on-intensity. For example, 0.2 s into a 0.4 s fade from 2, the
			// intensity is 1.
			flickeree.intensity = Mathf.Lerp(nextOnIntensity, 0, (Time.time - nextOffTime) / nextOffDuration);
			if (Time.time >= nextOffTime + nextOffDuration) {
				turningOff = false;
				turnedOff = true;
			}
		} else if (turningOn) {
			flickeree.intensity = Mathf.Lerp(0, nextOnIntensity, (Time.time - nextOnTime) / nextOnDuration);	
			if (Time.time >= nextOnTime + nextOnDuration) {
				turningOn = false;
				turnedOn = true;	
			}
		} else {
			if (Time.time >= nextOffTime && turnedOn) {
				turnOff();
			}
			if (Time.time >= nextOnTime && turnedOff) {
				turnOn();
			}
		}
	}
	
	private void turnOff() {
		turningOff = true;
		turnedOn = false;
		nextOffDuration = Random.value * maxSwitchingOffTime;
		// The off period is counted from now, so it covers the fade plus a random wait of up to
		// maxOffTime.
		nextOnTime = Time.time + nextOffDuration + (Random.value * maxOffTime);
	}
	
	private void turnOn() {
		turningOn = true;
		turnedOff = false;
		nextOnDuration = Random.value * maxSwitchingOnTime;
		// The on period likewise covers the fade-in plus a random wait of up to maxOnTime.
		nextOffTime = Time.time + nextOnDuration + (Random.value * maxOnTime);
		// For example, a default of 2 with multipliers 0.5 and 1.5 gives a new on-intensity
		// between 1 and 3.
		nextOnIntensity = Random.Range(minIntensity, maxIntensity);
	}
}
