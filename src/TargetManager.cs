/*
 * Trigger volume that lists objects inside it that carry a component named by targetClass. It
 * picks the one whose direction is closest to this object's forward. Entries are added on enter
 * and removed on exit or through removeTarget, and destroyed entries are pruned while picking.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetManager : MonoBehaviour {

	private List<Transform> targets;
	public string targetClass;
	
	void Start () {
		targets = new List<Transform> ();
	}
	
	void Update () {
		//nothing
	}
	
	void OnTriggerEnter (Collider other) {
		// The component is looked up by name, so targetClass must match a component type name.
		if (other.gameObject.GetComponent(targetClass) != null) {
			if (!targets.Contains (other.transform)) {
				targets.Add (other.transform);
			}
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject.GetComponent(targetClass) != null) {
			if (targets.Contains (other.transform)) {
				targets.Remove (other.transform);
			}
		}
	}
	
	public Transform getNarrowestAngleTarget() {
		//see what's closest member of target clas
		if (targets.Count == 0) {
			return null;
		} else if (targets.Count == 1) {
			// A single target is returned without any angle being computed.
			return targets[0];
		} else {
			Transform closest = null;
			float closestAngle = 180f;
			// Looping over a copy lets destroyed entries be removed from the list during the loop.
			foreach (Transform element in targets.ToArray()) {
				if (element == null) {
					targets.Remove (element);
				} else {
					// The angle between this object's forward and the direction to the target.
					float otherAngle = Vector3.Angle(transform.forward, element.position - transform.position);
					// For example, targets at angles 30 and 90 give the one at 30.
					if (otherAngle < closestAngle) {
						closestAngle = otherAngle;
						closest = element;
					}
				}
			}
			return closest;
		}
	}
	
	public int getNumTargets() {
		return targets.Count;
	}
	
	public void removeTarget(Transform target) {
		targets.Remove (target);
	}
}
