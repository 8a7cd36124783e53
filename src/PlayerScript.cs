/*
 * Player character that reads the movement axes and moves through its CharacterController with
 * gravity. It turns its model toward one of four directions, fires on the Fire button, and loses
 * health through GameManager when shot. removeTarget passes a dying enemy on to its armament so it
 * drops out of aiming.
 */
using UnityEngine;

public class PlayerScript : Shootable {

	public float moveSpeed;
	
	public Transform visibleModel;
	private CharacterController controller;
	public float gravity = 20.0f;
	private StandardArmamentTraining arms;
	public float healthLossWhenShot = 5.0f;
	public Transform hurtSound;
	
	void Start () {
		controller = GetComponent<CharacterController>();
		if (controller == null) {
			print (name + " expected a CharacterController but couldn't find one!");
		}
		arms = GetComponent<StandardArmamentTraining>();
		if (arms == null) {
			print (name + " expected a StandardArmamentTraining but couldn't find one!");
		}
	}
	
	void Update () {
		if (!GameManager.isPaused()) {
			move ();
			
			if (Input.GetButtonDown("Fire")) {
				arms.fire ();
			}
		}
	}
	
	void FixedUpdate () {
		//nothing
	}
	
	void move () {
		// Axes map onto world x and z. Horizontal is negated, so a positive Horizontal input moves
		// toward negative z.
		var horizontal = -Input.GetAxis("Horizontal");
		var vertical = Input.GetAxis("Vertical");
		
		Vector3 moveDirection = new Vector3(vertical, 0, horizontal);
		
		moveDirection *= moveSpeed;
        // Gravity is subtracted after scaling by moveSpeed, so fall speed doesn't depend on move
        // speed.
        moveDirection.y -= gravity;
		controller.Move(moveDirection * Time.deltaTime);
		
		// When both magnitudes are equal, including when there is no input, the model keeps its
		// last facing.
		if (Mathf.Abs(vertical) == Mathf.Abs(horizontal)) {
			//staying as we are	
		} else if (Mathf.Abs(horizontal) > Mathf.Abs(vertical)) { //we want to face horizontal
			// For example, horizontal -0.8 after negation with vertical 0.3 makes horizontal win,
			// and the model faces 0.
			visibleModel.transform.eulerAngles = new Vector3(0, (horizontal < 0)? 0 : 180, 0);
 		} else {
			visibleModel.transform.eulerAngles = new Vector3(0, (vertical < 0)? 90 : 270, 0);
		}
	}

	public override void getShot() {
		GameManager.changeHealth(-healthLossWhenShot);
		if (hurtSound != null) {
			Instantiate (hurtSound, transform.position, transform.rotation);
		}
	}
	
	public void removeTarget(Transform target) {
		arms.removeTarget (target);	
	}
}
