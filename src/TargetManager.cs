using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger volume that keeps a list of colliders that have a component named targetClass, with no
/// duplicates.
/// </summary>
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
			return targets[0];
		} else {
			Transform closest = null;
			float closestAngle = 180f;
			foreach (Transform element in targets) {
				if (element == null) {
					// Removing from the list inside its foreach throws once iteration continues.
					targets.Remove (element);
				} else {
					// Compares the angle between the two position vectors measured from the world
					// origin, not a heading from this object.
					float otherAngle = Vector3.Angle(transform.position, element.position);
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
