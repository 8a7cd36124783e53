/*
 * Builds the scene in code and returns its game manager, wiring the manager's fields to texts,
 * screens, sounds, parents and spawn points made here. Each object passed to Host.prefab leaves
 * the live scene and serves only as a template for Instantiate. So bullets, players, enemies,
 * tombstones, screens and sounds appear only as copies made during play. The player and the enemy
 * get the same rig from arm, differing in reload time, the class name their sights look for and
 * sight range.
 */
using UnityEngine;

// Builds the scene that the game's Unity scene would hold: the manager, its prefabs and the scenery.
public static class Scene {

	public static GameManager build() {
		GameManager game = make("GameManager").AddComponent<GameManager>();
		game.scoreText = text("Score");
		game.scorePrefix = "Score: ";
		game.scoreNumberFormat = "0";
		game.healthText = text("Health");
		game.healthPrefix = "Health: ";
		game.healthNumberFormat = "0";
		game.pressAnyKeyText = text("PressAnyKey");
		game.pressAnyKeyText.text = "Press any key";
		game.defaultHealth = 20;
		game.enableDeathAtZeroHealth = true;
		game.enemyParent = make("EnemyParent").transform;
		game.bulletParent = make("BulletParent").transform;
		game.tombstoneParent = make("TombstoneParent").transform;
		// The tests expect spawn gaps of 5 s, then each earlier gap divided by spawnDivider but
		// never under minSpawnTimer: 5, 3.33, 2.22, then 1.48 raised to 2, and 2 from then on.
		game.initialSpawnTime = 5;
		game.spawnDivider = 1.5f;
		game.minSpawnTimer = 2;
		game.introScreen = screen("IntroScreen");
		game.introScreenTimer = 1;
		game.deathScreen = screen("DeathScreen");
		game.deathScreenTimer = 1;
		game.playerDieSound = sound("PlayerDieSound");
		game.musicObject = make("Music").AddComponent<AudioSource>().transform;
		game.playerSpawn = make("PlayerSpawn").transform;
		game.enemySpawns = new[] { make("EnemySpawn", 15, 0).transform, make("EnemySpawn", -15, 0).transform, make("EnemySpawn", 0, 15).transform, make("EnemySpawn", 0, -15).transform };

		Transform bullet = make("Bullet").transform;
		bullet.gameObject.AddComponent<BulletScript>().speed = 20;
		bullet.gameObject.AddComponent<TimedObjectDeath>().timeToLive = 2;
		Host.prefab(bullet.gameObject);

		GameObject player = make("Player");
		PlayerScript playerScript = player.AddComponent<PlayerScript>();
		playerScript.moveSpeed = 5;
		playerScript.hurtSound = sound("HurtSound");
		// A reload of 0.25 s is 12.5 frames of 0.02 s. The fire test sees a press 0.02 s after a
		// shot do nothing and one 0.26 s after it shoot again; the sights of radius 10 look for
		// the class named BadGuyScript.
		playerScript.visibleModel = arm(player, bullet, 0.25f, "BadGuyScript", 10);
		game.playerPrefab = player.transform;
		Host.prefab(player);

		GameObject enemy = make("Enemy");
		BadGuyScript badGuy = enemy.AddComponent<BadGuyScript>();
		badGuy.score = 10;
		badGuy.shootDelay = 1;
		badGuy.remains = make("Tombstone").transform;
		Host.prefab(badGuy.remains.gameObject);
		badGuy.dieSound = sound("EnemyDieSound");
		NavMeshAgent agent = enemy.AddComponent<NavMeshAgent>();
		// At speed 2 an enemy covers 2 units a second, so one spawned 15 units out is 13 from a
		// player at the origin after 50 frames; walk halts it 3 units short of its destination.
		agent.speed = 2;
		agent.stoppingDistance = 3;
		badGuy.visibleModel = arm(enemy, bullet, 1, "PlayerScript", 6);
		game.enemyPrefab = enemy.transform;
		Host.prefab(enemy);

		Light campfire = make("Campfire", 4, 4).AddComponent<Light>();
		FireFlickerer fire = campfire.gameObject.AddComponent<FireFlickerer>();
		(fire.minMin, fire.maxMin, fire.minMax, fire.maxMax, fire.minFlickerTime, fire.maxFlickerTime) = (0.5f, 1, 1.5f, 2, 0.1f, 0.3f);
		Light lamp = make("Lamp", -4, 4).AddComponent<Light>();
		LightFlickerer flicker = lamp.gameObject.AddComponent<LightFlickerer>();
		(flicker.maxOnTime, flicker.maxOffTime, flicker.maxSwitchingOnTime, flicker.maxSwitchingOffTime) = (3, 1, 0.5f, 0.5f);
		(flicker.brightnessLowerBoundMulti, flicker.brightnessUpperBoundMulti) = (0.8f, 1.2f);
		make("Windmill", 6, -6).AddComponent<ConstantRotator>().rotateSpeed = new Vector3(0, 45, 0);
		GameObject footpath = make("Footpath", 0, -8);
		footpath.AddComponent<FootpathObjectRiser>().riseAmount = 0.5f;
		Collider path = footpath.AddComponent<Collider>();
		path.isTrigger = true;
		path.radius = 2.25f;
		return game;
	}

	/// <summary>
	/// The parent is set first, which leaves the new object at the world origin. localPosition then
	/// places it at (x, 0, z) relative to that parent, so a Model or Muzzle made with no offset
	/// starts exactly at its parent.
	/// </summary>
	static GameObject make(string name, float x = 0, float z = 0, Transform parent = null) {
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, 0, z);
		return gameObject;
	}

	static GUIText text(string name) {
		return make(name).AddComponent<GUIText>();
	}

	static Transform screen(string name) {
		GameObject screen = make(name);
		screen.AddComponent<GUITexture>();
		TextureAlphaFader fader = screen.AddComponent<TextureAlphaFader>();
		fader.endAlpha = 1;
		fader.fadeTime = 1;
		Host.prefab(screen);
		return screen.transform;
	}

	static Transform sound(string name) {
		GameObject sound = make(name);
		// Play is called on the template, so every copy Instantiate makes of it starts out
		// playing.
		sound.AddComponent<AudioSource>().Play();
		sound.AddComponent<TimedObjectDeath>().timeToLive = 1;
		Host.prefab(sound);
		return sound.transform;
	}

	// The body, weapon and sights of a fighter; the muzzle is turned to shoot the way the fighter moves.
	static Transform arm(GameObject fighter, Transform bullet, float reloadTime, string targetClass, float range) {
		fighter.AddComponent<CharacterController>().radius = 1;
		StandardArmamentTraining arms = fighter.AddComponent<StandardArmamentTraining>();
		arms.reloadTime = reloadTime;
		arms.bullet = bullet;
		arms.shootSound = sound("ShootSound");
		Transform model = make("Model", 0, 0, fighter.transform).transform;
		arms.bulletOrigin = make("Muzzle", 0, 0, model).transform;
		// Targeting is parented to the muzzle before the muzzle is raised and turned, so it
		// follows the muzzle's pose and the sights stay centred on it.
		GameObject targeting = make("Targeting", 0, 0, arms.bulletOrigin);
		arms.bulletOrigin.localPosition = new Vector3(0, 0.5f, 0);
		arms.bulletOrigin.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		targeting.AddComponent<TargetManager>().targetClass = targetClass;
		Collider sights = targeting.AddComponent<Collider>();
		sights.isTrigger = true;
		sights.radius = range;
		arms.targetingSystem = targeting.transform;
		return model;
	}
}
