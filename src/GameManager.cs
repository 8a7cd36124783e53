/*
 * Singleton that owns the game state: score and health text, pausing, enemy spawning, and the
 * intro and death screens. Start shows the intro. Once its timer has passed, any key calls
 * resetGame, which clears bullets, enemies and tombstones, respawns the player and restarts
 * spawning. When health reaches zero, changeHealth calls die, which shows the death screen and
 * waits for another key to reset. Other scripts reach it through static methods that go through
 * Instance, so Start must have run before they are used.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	//singleton stuff
	private static GameManager instance;
	/// <summary>
	/// Static so that other scripts can reach the current player; it is replaced on every reset.
	/// </summary>
	public static Transform player;
	
	public static GameManager Instance {
	  get {
	   return instance;
	  }
	}
	
	public GUIText scoreText;
	private float score;
	public float defaultScore;
	public string scoreNumberFormat;
	public string scorePrefix;
	public string scoreSuffix;
	public GUIText healthText;
	private float health;
	public float defaultHealth;
	public string healthNumberFormat;
	public string healthPrefix;
	public string healthSuffix;
	public bool enableDeathAtZeroHealth;
	private bool paused;
	private bool forcePaused;
	public Transform playerPrefab;
	public Transform playerSpawn;
	public Transform enemyPrefab;
	public Transform[] enemySpawns;
	public Transform enemyParent;
	public Transform bulletParent;
	public Transform tombstoneParent;
	public float initialSpawnTime;
	/// <summary>
	/// For example, initialSpawnTime 10 with divider 2 gives gaps of 10, 5, 2.5 and so on, until
	/// minSpawnTimer is reached.
	/// </summary>
	public float spawnDivider;	//time between spawns will be this number times smaller after each spawn
	public float minSpawnTimer;
	private float nextSpawnTime;
	private float nextSpawn;
	public GUIText pressAnyKeyText;
	public Transform deathScreen;
	public float deathScreenTimer;
	private bool dead;
	private float deathScreenStartTime;
	public Transform introScreen;
	public float introScreenTimer;
	private bool onIntro;
	private float introScreenStartTime;
	private Transform activeCutsceneScreen;
	public Transform playerDieSound;
	public Transform musicObject;
	private AudioSource gameMusic;
	
	void Start () {
		// Only the first instance registers; static calls never reach the fields of a later one.
		if (instance == null) {
	   		instance = this;
	  	}
		gameMusic = musicObject.GetComponent<AudioSource>();
		if (gameMusic == null) {
			print (name + " expected an AudioSource on " + musicObject.name + " but couldn't find one!");	
		}
		intro ();
	}
	
	
	void Update () {
	
		if (Input.GetButtonDown("PauseGame") && !forcePaused) {
			pause();
		}
		
		if (Input.GetButtonDown("QuitGame")) {
			Application.Quit();
		}
		
		//on the cutscenes, check for inputs to get back to gameplay
		if (dead && Time.time > (deathScreenStartTime + deathScreenTimer)) {
			if (Input.anyKeyDown) {
				resetGame();
			}
			pressAnyKeyText.enabled = true;
		}
		if (onIntro && Time.time > (introScreenStartTime + introScreenTimer)) {
			if (Input.anyKeyDown) {
				resetGame();
			}
			pressAnyKeyText.enabled = true;
		}
		
		if (!dead && !onIntro) {
			pressAnyKeyText.enabled = false;
		}

		// Time.time stops advancing while timeScale is 0, so the pause button also holds the spawn
		// clock.
		if (Time.time > nextSpawn && !dead && !onIntro) {
			spawnEnemy();
		}
	}
	
	public static float getScore() {
		return Instance.score;
	}
	
	public static void changeScore(float change) {
		Instance.score += change;
		// The text is rebuilt on every change, so a change of 0 just refreshes the display.
		Instance.scoreText.text = Instance.scorePrefix + getScore().ToString(Instance.scoreNumberFormat) + Instance.scoreSuffix;
	}
	
	public static float getHealth() {
		return Instance.health;
	}
	
	public static void changeHealth(float change) {
		Instance.health += change;
		Instance.healthText.text = Instance.healthPrefix + getHealth().ToString(Instance.healthNumberFormat) + Instance.healthSuffix;
		// With enableDeathAtZeroHealth off, health can go below zero without ending the game.
		if (Instance.enableDeathAtZeroHealth && getHealth() <= 0) {
			Instance.die();	
		}
	}
	
	public void resetGame() {
		dead = false;
		onIntro = false;
		scoreText.enabled = true;
		score = defaultScore;
		// Setting the default and then changing by 0 refreshes the text. changeHealth(0) below
		// calls die only if defaultHealth is 0 or less and death at zero health is on.
		changeScore(0);
		healthText.enabled = true;
		health = defaultHealth;
		changeHealth(0);
		paused = false;
		forcePaused = false;
		Time.timeScale = 1.0f;
		pressAnyKeyText.enabled = false;
		if (activeCutsceneScreen != null) {
			Destroy (activeCutsceneScreen.gameObject);
		}
		if (!gameMusic.isPlaying) {
			gameMusic.Play();
		}
		
		// Each parent's children are collected before any Destroy call, so the list of children
		// isn't changed while it is being enumerated.
		List<GameObject> toDestroy = new List<GameObject>();
		foreach (Transform element in bulletParent) {
			toDestroy.Add (element.gameObject);
		}
		foreach (GameObject element in toDestroy) {
			Destroy (element);
		}
		toDestroy.Clear ();
		
		foreach (Transform element in enemyParent) {
			toDestroy.Add (element.gameObject);
		}
		foreach (GameObject element in toDestroy) {
			Destroy (element);
		}
		toDestroy.Clear ();
		
		foreach (Transform element in tombstoneParent) {
			toDestroy.Add (element.gameObject);
		}
		foreach (GameObject element in toDestroy) {
			Destroy (element);
		}
		toDestroy.Clear ();
		
		// The intro also spawns a player, so that one is removed before a fresh one is created.
		if (player != null) {
			Destroy (player.gameObject);
		}
		
		//spawn the player
		player = (Transform)Instantiate(playerPrefab, playerSpawn.position, playerSpawn.rotation);
		
		//spawn the enemies
		spawnEnemy();
		// These overwrite the timing that spawnEnemy just set, so the second enemy arrives
		// initialSpawnTime after the first.
		nextSpawn = Time.time + initialSpawnTime;
		nextSpawnTime = initialSpawnTime;
	}
	
	/// <summary>
	/// Also true on the intro and death screens, so gameplay scripts stand still there even though
	/// timeScale stays 1.
	/// </summary>
	public static bool isPaused() {
		//globally transparent
		return Instance.paused || Instance.dead || Instance.onIntro;
	}
	
	private void spawnEnemy() {
		// The integer Random.Range leaves out its upper bound, so any index from 0 to Length minus
		// 1 can be picked.
		Transform spawn = enemySpawns[Random.Range(0, enemySpawns.Length)];
		Transform spawnInstance = (Transform)Instantiate(enemyPrefab, spawn.position, spawn.rotation);
		//set their target to the player
		BadGuyScript script = spawnInstance.GetComponent<BadGuyScript>();
		if (script != null) {
			script.target = player;
		}
		//planning for the next time
		if (nextSpawnTime > minSpawnTimer) {
			// For example, with a gap of 4, divider 2 and minimum 1.5, the gaps go 2, then max(1,
			// 1.5) = 1.5, and after that the else branch keeps every gap at 1.5.
			nextSpawnTime = Mathf.Max(nextSpawnTime / spawnDivider, minSpawnTimer);
			nextSpawn = Time.time + nextSpawnTime;
		} else {
			nextSpawn = Time.time + minSpawnTimer;
		}
		spawnInstance.parent = enemyParent;
	}
	
	private void pause() {
		if (!forcePaused) {
			if (paused) {
				Time.timeScale = 1.0f;
				paused = false;
			} else {
				Time.timeScale = 0.0f;
				paused = true;
			}
		}
	}
	
	//fun little synonyms
	private void forcePause() {
		// While forcePaused is set, the pause button is ignored until forceUnpause or resetGame
		// clears it.
		forcePaused = true;
		paused = true;
		Time.timeScale = 0.0f;	
	}
	
	private void forceUnpause() {
		forcePaused = false;
		paused = false;
		Time.timeScale = 1.0f;
	}
	
	private void die() {
		dead = true;
		pressAnyKeyText.enabled = false;
		deathScreenStartTime = Time.time;
		activeCutsceneScreen = (Transform)Instantiate(deathScreen);
		scoreText.enabled = false;
		healthText.enabled = false;
		gameMusic.Stop();
		if (playerDieSound != null) {
			// Uses the static player's position, so the player must still exist when health
			// reaches zero.
			Instantiate (playerDieSound, player.position, player.rotation);
		}
	}
	
	private void intro() {
		onIntro = true;
		pressAnyKeyText.enabled = false;
		// The player exists during the intro, but isPaused keeps it from moving.
		player = (Transform)Instantiate(playerPrefab, playerSpawn.position, playerSpawn.rotation);
		introScreenStartTime = Time.time;
		activeCutsceneScreen = (Transform)Instantiate(introScreen);
		scoreText.enabled = false;
		healthText.enabled = false;
	}
}
