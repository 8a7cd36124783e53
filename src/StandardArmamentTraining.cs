/*
 * Weapon that spawns bullets at bulletOrigin, at most once per reloadTime. It aims at the target
 * its TargetManager reports at the narrowest angle, or straight ahead when there is none. Each
 * bullet gets this object as its friend, so it passes through its shooter. It is parented under
 * BulletParent, which a game reset clears.
 */
using UnityEngine;

public class StandardArmamentTraining : MonoBehaviour {

	public Transform targetingSystem;
	public Transform bulletOrigin;
	public Transform bullet;
	public Transform bulletParent;
	private TargetManager targets;
	public float reloadTime = 0.5f;
	private float lastFireTime;
	public Transform shootSound;
	
	void Start () {
		targets = targetingSystem.GetComponent<TargetManager>();
		if (targets == null) {
			print (name + " expected a TargetManager on " + targetingSystem.name + " but couldn't find one!");
		}
		// Setting the last fire time one reload back lets the first fire call succeed at once.
		lastFireTime = Time.time - reloadTime;
		// Whatever was set in the inspector is replaced by the scene object named BulletParent.
		bulletParent = GameObject.Find ("BulletParent").transform;
		if (bulletParent == null) {
			print (name + " couldn't find an object called BulletParent");
		}
	}
	
	void Update () {
	}
	
	public void fire() {
		if ((lastFireTime + reloadTime) <= Time.time) {
			Transform bulletInstance = (Transform)Instantiate(bullet, bulletOrigin.position, bulletOrigin.rotation);
			BulletScript script = bulletInstance.GetComponent<BulletScript>();
			if (script != null) {
				// getNarrowestAngleTarget can return null once listed targets have been destroyed,
				// so it is checked as well as the count.
				if (targets.getNumTargets() > 0 && targets.getNarrowestAngleTarget() != null) {
					Vector3 target = targets.getNarrowestAngleTarget().position;
					// Using the origin's height for the aim point keeps the shot level.
					script.pointMe (new Vector3(target.x, bulletOrigin.position.y, target.z));
				} else {
					// With no target, the bullet points at a spot 10 units along the origin's
					// local forward.
					script.pointMe (bulletOrigin.TransformPoint(0, 0, 10));
				}
				script.friend = gameObject;
			}
			bulletInstance.parent = bulletParent;
			lastFireTime = Time.time;
			if (shootSound != null) {
				Instantiate (shootSound, bulletOrigin.position, bulletOrigin.rotation);
			}
		}
	}
	
	public void removeTarget (Transform target) {
		targets.removeTarget (target);
	}
	
	public int numTargetsInRange() {
		return targets.getNumTargets ();
	}
}
