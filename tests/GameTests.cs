/*
 * Plays the scene that Scene.build makes and checks what the game does: intro and death screens,
 * moving, shooting, targeting, kills and score, spawns, walking, damage, pausing, and quitting
 * through Program.Main. The host's objects, presses, axes and clock are static. SceneTest
 * therefore resets them and reseeds the random generator before building, and the assembly
 * attribute keeps tests from running in parallel over that shared state. run presses its key only
 * in the first of its frames, since Host.step clears presses each frame. play waits out the intro
 * and presses space to start a round.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene as the example builds it, 0.02 s a frame.
public class SceneTest {
	protected readonly GameManager game;

	/// <summary>
	/// xUnit makes a new instance for every test, so each one starts from this reset, the same
	/// random sequence and a fresh scene.
	/// </summary>
	public SceneTest() {
		Host.reset();
		Random.InitState(1);
		game = Scene.build();
	}

	protected static void run(int frames, string key = null) {
		if (key != null) {
			Host.pressed.Add(key);
		}
		for (int frame = 0; frame < frames; frame++) {
			Host.step(0.02f);
		}
	}

	protected static void play() {
		run(60);
		run(1, "space");
	}

	protected static List<Transform> under(string parent) {
		var children = new List<Transform>();
		foreach (Transform child in GameObject.Find(parent).transform) {
			children.Add(child);
		}
		return children;
	}

	protected BadGuyScript enemyAt(float x, float z) {
		// Setting parent after Instantiate keeps the copy at (x, 0, z), since the parent setter
		// preserves world pose; the target is the current player, so call this once play has made
		// one.
		var enemy = (Transform)Object.Instantiate(game.enemyPrefab, new Vector3(x, 0, z), Quaternion.identity);
		enemy.parent = game.enemyParent;
		BadGuyScript script = enemy.GetComponent<BadGuyScript>();
		script.target = GameManager.player;
		return script;
	}

	protected static void near(Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.01f, $"{actual} is not {expected}");
	}
}

public class GameTests : SceneTest {
	static TargetManager playerSights => GameManager.player.GetComponent<StandardArmamentTraining>().targetingSystem.GetComponent<TargetManager>();
	static AudioSource music => GameObject.Find("Music").GetComponent<AudioSource>();

	[Fact]
	public void introShowsPressAnyKeyAfterItsTimerAndAKeyStartsPlay() {
		run(10);
		Assert.NotNull(GameObject.Find("IntroScreen"));
		Assert.False(game.scoreText.enabled || game.healthText.enabled || game.pressAnyKeyText.enabled);
		run(50);
		Assert.True(game.pressAnyKeyText.enabled);
		run(1, "space");
		Assert.Equal(("Score: 0", "Health: 20"), (game.scoreText.text, game.healthText.text));
		Assert.True(game.scoreText.enabled && game.healthText.enabled && !game.pressAnyKeyText.enabled && music.isPlaying);
		Assert.Single(Host.liveComponents<PlayerScript>());
		Assert.Single(Host.liveComponents<BadGuyScript>());
		Assert.Null(GameObject.Find("IntroScreen"));
	}

	[Fact]
	public void axesMoveThePlayerOnTheGroundAndTurnItsModel() {
		play();
		Transform player = GameManager.player, model = player.GetComponent<PlayerScript>().visibleModel;
		// At moveSpeed 5, 50 frames of 0.02 s move the player 5 units. Vertical drives +x and
		// Horizontal −z, and the model turns to face the motion, 270° and then 0°.
		Host.axes["Vertical"] = 1;
		run(50);
		near(new Vector3(5, 0, 0), player.position);
		Assert.Equal(270, model.eulerAngles.y, 0.01f);
		Host.axes.Clear();
		Host.axes["Horizontal"] = 1;
		run(50);
		near(new Vector3(5, 0, -5), player.position);
		Assert.Equal(0, model.eulerAngles.y, 0.01f);
		Host.axes.Clear();
		run(10);
		near(new Vector3(5, 0, -5), player.position);
		Assert.Equal(0, model.eulerAngles.y, 0.01f);
	}

	[Fact]
	public void fireShootsFromTheMuzzleTheWayThePlayerMovedOncePerReload() {
		play();
		Host.axes["Vertical"] = 1;
		run(5);
		Host.axes.Clear();
		run(1, "Fire");
		Transform bullet = Assert.Single(under("BulletParent"));
		near(GameManager.player.GetComponent<StandardArmamentTraining>().bulletOrigin.position, bullet.position);
		near(new Vector3(1, 0, 0), bullet.forward);
		// Fire is pressed only in the first of these 12 frames, 0.02 s after the shot, and adds
		// nothing. The press after them comes 0.26 s after the shot, past the 0.25 s reload, and
		// adds the second bullet.
		run(12, "Fire");
		Assert.Single(under("BulletParent"));
		run(1, "Fire");
		Assert.Equal(2, under("BulletParent").Count);
	}

	[Fact]
	public void targetingPicksTheNarrowestAngleFromTheFacingAndDropsDestroyedTargets() {
		play();
		// arm builds the muzzle facing (0, 0, −1). Seen from the player at the origin, the enemy
		// at (−1, −6) lies about 9.5° off that and the one at (6, 0) 90°, so the first is picked.
		BadGuyScript side = enemyAt(6, 0), ahead = enemyAt(-1, -6);
		run(1);
		Assert.True(playerSights.getNarrowestAngleTarget() == ahead.transform);
		run(1, "Fire");
		Vector3 way = ahead.transform.position - under("BulletParent")[0].position;
		way.y = 0;
		near(way * (1 / way.magnitude), under("BulletParent")[0].forward);
		Object.Destroy(ahead.gameObject);
		run(1);
		Assert.True(playerSights.getNarrowestAngleTarget() == side.transform);
		Assert.Equal(1, playerSights.getNumTargets());
		BadGuyScript other = enemyAt(2, -5);
		run(1);
		Object.Destroy(side.gameObject);
		Object.Destroy(other.gameObject);
		run(13);
		run(1, "Fire");
		near(GameManager.player.GetComponent<StandardArmamentTraining>().bulletOrigin.forward, under("BulletParent").Last().forward);
	}

	[Fact]
	public void aBulletThatReachesAnEnemyKillsIt() {
		play();
		BadGuyScript enemy = enemyAt(0, -6);
		run(1);
		Assert.Equal(1, playerSights.getNumTargets());
		run(1, "Fire");
		// Bullets at speed 20 cover 8 units in these 20 frames, enough to reach an enemy that
		// started 6 units out; the tombstone range allows for the enemy's walk toward the player.
		run(20);
		// Object's == counts a destroyed object as null, which is how the dead enemy shows here.
		Assert.True(enemy == null);
		Assert.InRange(Assert.Single(under("TombstoneParent")).position.z, -6, -5);
		Assert.Equal("Score: 10", game.scoreText.text);
		Assert.NotNull(GameObject.Find("EnemyDieSound"));
		Assert.Equal(0, playerSights.getNumTargets());
		Assert.Empty(under("BulletParent"));
	}

	[Fact]
	public void theFirstEnemySpawnsAtOnceAtASpawnAndWalksAtThePlayer() {
		play();
		Transform enemy = Assert.Single(under("EnemyParent"));
		Assert.Contains(enemy.position, game.enemySpawns.Select(spawn => spawn.position));
		run(50);
		Assert.Equal(13, (enemy.position - GameManager.player.position).magnitude, 0.01f);
		Assert.Contains(System.MathF.Round(enemy.GetComponent<BadGuyScript>().visibleModel.eulerAngles.y), new[] { 0f, 90f, 180f, 270f });
	}

	[Fact]
	public void spawnGapsShrinkBySpawnDividerDownToMinSpawnTimer() {
		game.enableDeathAtZeroHealth = false;
		play();
		var seen = new HashSet<BadGuyScript>(Host.liveComponents<BadGuyScript>());
		var times = new List<float> { Time.time };
		for (int frame = 0; frame < 1000 && times.Count < 7; frame++) {
			run(1);
			// seen.Add is true only for an enemy not seen before, so each new enemy records the
			// current time once.
			times.AddRange(Host.liveComponents<BadGuyScript>().Where(seen.Add).Select(enemy => Time.time));
		}
		float[] gaps = times.Zip(times.Skip(1), (earlier, later) => later - earlier).ToArray();
		foreach ((int gap, float expected) in new[] { (0, 5), (1, 5 / 1.5f), (2, 5 / 2.25f), (4, 2f), (5, 2f) }) {
			Assert.InRange(gaps[gap], expected, expected + 0.03f);
		}
	}

	[Fact]
	public void anEnemyThatHoldsThePlayerInRangeForShootDelayShootsIt() {
		play();
		enemyAt(0, -5);
		// The enemy 5 units away is inside its sight radius of 6. After 0.9 s the player is
		// unhurt, and by 1.3 s it has lost 5 health, bracketing the 1 s shootDelay.
		run(45);
		Assert.Equal("Health: 20", game.healthText.text);
		run(20);
		Assert.Equal("Health: 15", game.healthText.text);
		Assert.NotNull(GameObject.Find("HurtSound"));
	}

	[Fact]
	public void atZeroHealthTheDeathScreenComesAndAKeyStartsAgain() {
		game.defaultHealth = 5;
		play();
		Transform firstPlayer = GameManager.player;
		enemyAt(0, -5);
		run(1);
		run(1, "Fire");
		run(20);
		enemyAt(0, -5);
		enemyAt(0, 5);
		run(70);
		Assert.False(game.scoreText.enabled || game.healthText.enabled || game.pressAnyKeyText.enabled || music.isPlaying);
		Assert.NotNull(GameObject.Find("DeathScreen"));
		Assert.NotNull(GameObject.Find("PlayerDieSound"));
		Assert.NotEmpty(under("BulletParent"));
		Assert.NotEmpty(under("TombstoneParent"));
		run(50);
		Assert.True(game.pressAnyKeyText.enabled);
		run(1, "space");
		Assert.Empty(under("BulletParent"));
		Assert.Empty(under("TombstoneParent"));
		Assert.Single(Host.liveComponents<BadGuyScript>());
		Assert.Equal(("Score: 0", "Health: 5"), (game.scoreText.text, game.healthText.text));
		Assert.True(firstPlayer == null && GameManager.player != null && music.isPlaying);
	}

	[Fact]
	public void pauseGameFreezesPlayUntilPressedAgain() {
		run(60);
		// With no round running, this PauseGame press also starts one, since Input.anyKeyDown is
		// true for any pressed name; the next PauseGame press pauses.
		run(1, "PauseGame");
		Host.axes["Vertical"] = 1;
		run(1, "Fire");
		Assert.True(GameManager.player.position.x > 0);
		run(1, "PauseGame");
		Transform player = GameManager.player, bullet = under("BulletParent")[0], enemy = under("EnemyParent")[0];
		var before = (Time.time, player.position, bullet.position, enemy.position);
		run(400);
		// Time.time stands still only when Time.timeScale is 0, because Host.step adds seconds
		// times timeScale; the Vertical axis still held moves nothing meanwhile.
		Assert.Equal(before, (Time.time, player.position, bullet.position, enemy.position));
		Assert.Single(under("EnemyParent"));
		run(1, "PauseGame");
		run(1);
		Assert.True(player.position.x > before.Item2.x);
	}

	[Fact]
	public void quitGameEndsTheProgram() {
		Host.reset();
		TextWriter screen = System.Console.Out;
		var output = new StringWriter();
		System.Console.SetIn(new StringReader("QuitGame\nscene\n"));
		System.Console.SetOut(output);
		// Main builds its own scene. QuitGame in the first frame ends the loop before the next
		// ReadLine, so only that frame's clock line prints and "scene" is never read.
		Program.Main();
		System.Console.SetOut(screen);
		Assert.Equal("t=0.02", output.ToString().Trim());
	}
}
