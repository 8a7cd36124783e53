/*
 * Tests scene behaviours by advancing frames with run and inspecting GameObjects found by name.
 * lightOver samples a light once per frame, while player tests call play first and steer through
 * Host.axes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest {

	/// <summary>
	/// Looks the light up again after every frame, so the list holds one intensity per frame.
	/// </summary>
	static List<float> lightOver(string name, int frames) {
		var seen = new List<float>();
		for (int frame = 0; frame < frames; frame++) {
			run(1);
			seen.Add(GameObject.Find(name).GetComponent<Light>().intensity);
		}
		return seen;
	}

	[Fact]
	public void constantRotatorTurnsByRotateSpeedPerSecond() {
		run(50);
		Assert.Equal(45, GameObject.Find("Windmill").transform.eulerAngles.y, 0.01f);
	}

	[Fact]
	public void fireFlickererMovesTheLightBetweenItsRanges() {
		List<float> seen = lightOver("Campfire", 200);
		Assert.All(seen, intensity => Assert.InRange(intensity, 0.5f, 2));
		Assert.True(seen.Min() <= 1 && seen.Max() >= 1.5f);
	}

	[Fact]
	public void lightFlickererFadesTheLampOffAndOnAgain() {
		List<float> seen = lightOver("Lamp", 500);
		// IndexOf yields -1 when no sample is exactly zero, so the check also demands a full
		// blackout after the first frame.
		int off = seen.IndexOf(0);
		Assert.True(off > 0);
		// After blacking out, the lamp must climb back to roughly full intensity.
		Assert.InRange(seen.Skip(off).Max(), 0.8f, 1.2f);
	}

	[Fact]
	public void footpathLiftsThePlayerAsItWalksOnAndLowersItAsItLeaves() {
		play();
		Transform player = GameManager.player;
		Host.axes["Horizontal"] = 1;
		// Stops at z -4.75 or after 100 frames, whichever comes first.
		for (int frame = 0; frame < 100 && player.position.z > -4.75f; frame++) {
			run(1);
		}
		Assert.InRange(player.position.y, 0.49f, 0.5f);
		float y = 0;
		for (int frame = 0; frame < 100 && player.position.z > -11.25f; frame++) {
			y = player.position.y;
			run(1);
		}
		// The final frame off the path must drop the player about 0.5.
		Assert.InRange(player.position.y, y - 0.51f, y - 0.49f);
	}

	[Fact]
	public void textureAlphaFaderFadesTheScreenInOverFadeTime() {
		run(26);
		GUITexture screen = GameObject.Find("IntroScreen").GetComponent<GUITexture>();
		Assert.Equal(0.48f, screen.color.a, 0.01f);
		run(50);
		Assert.Equal(1, screen.color.a);
	}

	[Fact]
	public void timedObjectDeathEndsSoundsAndBulletsAfterTheirTime() {
		play();
		run(1, "Fire");
		run(48);
		Assert.NotNull(GameObject.Find("ShootSound"));
		run(4);
		Assert.Null(GameObject.Find("ShootSound"));
		// The bullet outlives the sound.
		Assert.Single(under("BulletParent"));
		run(50);
		Assert.Empty(under("BulletParent"));
	}
}
