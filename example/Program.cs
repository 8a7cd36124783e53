/*
 * Runs the scene from typed commands, one line at a time. A line that is just "scene" prints every
 * live object. Any other line does three things: name=value words set axes, a bare integer sets
 * the frame count (default 1), and every other word is a press. The line then runs that many 0.02
 * s frames and prints the clock and each enabled screen text.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host: builds the scene and runs frames of 0.02 s from the lines typed on standard input.
public static class Program {

	public static void Main() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		UnityEngine.Random.InitState(1);
		Scene.build();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.SequenceEqual(new[] { "scene" })) {
				foreach (GameObject gameObject in Host.objects) {
					Console.WriteLine(describe(gameObject));
				}
				continue;
			}
			int frames = 1;
			Host.axes.Clear();
			foreach (string word in words) {
				string[] axis = word.Split('=');
				if (axis.Length == 2) {
					// Axes are cleared per line, so "Vertical=1 50" holds Vertical for all 50
					// frames, while a press lasts one frame because Host.step clears presses.
					Host.axes[axis[0]] = float.Parse(axis[1]);
				} else if (int.TryParse(word, out int count)) {
					frames = count;
				} else {
					Host.pressed.Add(word);
				}
			}
			for (int frame = 0; frame < frames && !Host.quit; frame++) {
				Host.step(0.02f);
			}
			var texts = Host.liveComponents<GUIText>().Where(text => text.enabled).Select(text => text.text);
			Console.WriteLine(string.Join(" | ", texts.Prepend($"t={Time.time:0.00}")));
		}
	}

	static string describe(GameObject gameObject) {
		string line = $"{gameObject.name} at {gameObject.transform.position} facing {gameObject.transform.eulerAngles.y:0}";
		Light light = gameObject.GetComponent<Light>();
		GUIText text = gameObject.GetComponent<GUIText>();
		GUITexture texture = gameObject.GetComponent<GUITexture>();
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		line += light == null ? "" : $", light {light.intensity:0.00}";
		line += text == null ? "" : text.enabled ? $", text \"{text.text}\"" : ", text hidden";
		line += texture == null ? "" : $", alpha {texture.color.a:0.00}";
		return line + (audio == null ? "" : audio.isPlaying ? ", playing" : ", silent");
	}
}
