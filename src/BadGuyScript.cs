/*
 * Enemy that, each frame the game isn't paused, falls under gravity, paths toward its target
 * through the NavMeshAgent, and turns its visible model to face one of four compass directions. It
 * fires through its StandardArmamentTraining once a target has stayed in range longer than
 * shootDelay. When shot, it spawns its remains under the tombstone parent, adds its score through
 * GameManager, asks the player to drop it from targeting, and destroys itself. The target field is
 * filled in by whatever spawns it, and GameManager's spawner sets it to the player.
 */
using UnityEngine;

public class BadGuyScript : Shootable {

	public Transform target;
	public Transform visibleModel;
	private CharacterController controller;
	private NavMeshAgent agent;
	public float score;
	public float shootDelay;
	private float shootDelayStart;
	/// <summary>
	/// Set while a target is in range and the delay timer is running; it is cleared as soon as
	/// nothing is in range, so the delay starts again on each new sighting.
	/// </summary>
	private bool freshBlood; //while the little dot thing is red
	public float gravity = 20.0f;
	public Transform remains;
	public Vector3 remainsRotation;
	public float remainsY;
	private bool dead;
	private StandardArmamentTraining arms;
	public Transform tombstoneParent;
	public Transform dieSound;
	
	void Start () {
		controller = GetComponent<CharacterController>();
		if (controller == null) {
			print (name + " expected a CharacterController but couldn't find one!");
		}
		agent = GetComponent<NavMeshAgent>();
		if (agent == null) {
			print (name + " expected a NavMeshAgent but couldn't find one!");
		}
		arms = GetComponent<StandardArmamentTraining>();
		if (arms == null) {
			print (name + " expected a StandardArmamentTraining but couldn't find one!");
		}
		tombstoneParent = GameObject.Find ("TombstoneParent").transform;
		if (tombstoneParent == null) {
			print (name + " couldn't find an object called TombstoneParent");
		}
		dead = false;
		freshBlood = false;
	}
	
	void Update () {
		if (!GameManager.isPaused()) {
			//physics
			Vector3 moveDirection = Vector3.zero;
			// Only vertical gravity is applied here, while horizontal motion is left to the
			// NavMeshAgent.
			moveDirection.y -= gravity;
			controller.Move(moveDirection * Time.deltaTime);
			
			//movement
			agent.SetDestination (target.position);
			// Using the target's x and z with the model's own y keeps the model upright, so it
			// turns only about the vertical axis.
			visibleModel.transform.LookAt(new Vector3(target.position.x, visibleModel.transform.position.y, target.position.z));
			// Yaw is snapped to 90-degree steps. For example, 200 falls in (135, 225] and becomes
			// 180, and 320 is above 315 and becomes 0.
			if (visibleModel.transform.eulerAngles.y > 135f && visibleModel.transform.eulerAngles.y <= 225f) {
				visibleModel.transform.eulerAngles = new Vector3(visibleModel.transform.eulerAngles.x, 180, visibleModel.transform.eulerAngles.z);	
			} else if (visibleModel.transform.eulerAngles.y > 225f && visibleModel.transform.eulerAngles.y <= 315f) {
				visibleModel.transform.eulerAngles = new Vector3(visibleModel.transform.eulerAngles.x, 270, visibleModel.transform.eulerAngles.z);	
			} else if (visibleModel.transform.eulerAngles.y > 315f || visibleModel.transform.eulerAngles.y <= 45f) {
				visibleModel.transform.eulerAngles = new Vector3(visibleModel.transform.eulerAngles.x, 0, visibleModel.transform.eulerAngles.z);	
			} else if (visibleModel.transform.eulerAngles.y > 45f && visibleModel.transform.eulerAngles.y <= 135f) {
				visibleModel.transform.eulerAngles = new Vector3(visibleModel.transform.eulerAngles.x, 90, visibleModel.transform.eulerAngles.z);	
			}
			
			//shooting
			if (arms.numTargetsInRange() > 0) {
				// The first frame with a target only starts the timer. Firing waits until
				// shootDelay seconds have passed, and arms.fire still applies its own reload
				// limit.
				if (!freshBlood) {
					freshBlood = true;
					shootDelayStart = Time.time;
				} else if (Time.time > shootDelayStart + shootDelay) {
					arms.fire();
				}
			} else {
				freshBlood = false;
			}
		}
	}
	
	public override void getShot () {
		if (!dead) {
			if (dieSound != null) {
				Instantiate (dieSound, transform.position, transform.rotation);
			}
			Transform tomb = (Transform)Instantiate(remains, new Vector3(transform.position.x, remainsY, transform.position.z), Quaternion.Euler(remainsRotation));
			tomb.parent = tombstoneParent;
			GameManager.changeScore (score);
			// Takes this enemy off the player's target list so the player's aim won't pick a
			// destroyed transform.
			GameManager.player.GetComponent<PlayerScript>().removeTarget (transform);
			Destroy (gameObject);
			// Destroy takes effect at the end of the frame, so this flag stops a second hit in the
			// same frame from running the death steps again.
			dead = true;
		}
	}
}
