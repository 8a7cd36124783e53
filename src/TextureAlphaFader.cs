/*
 * Fades the GUITexture's alpha from startAlpha to endAlpha over fadeTime seconds from Start,
 * keeping its color channels; Lerp clamps, so the alpha then stays at endAlpha.
 */
using UnityEngine;

public class TextureAlphaFader : MonoBehaviour {

	public float startAlpha;
	public float endAlpha;
	public float fadeTime;
	private float startTime;
	
	void Start () {
		startTime = Time.time;
	}
	
	void Update () {
		Color orgColor = GetComponent<GUITexture>().color;
		GetComponent<GUITexture>().color = new Color(orgColor.r, orgColor.g, orgColor.b, Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime)/fadeTime));
	}
	
}
