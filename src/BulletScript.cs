/*
 * Bullet that, each unpaused frame, casts a ray along its forward over the distance it is about to
 * travel and then moves that far. The first collider it hits other than its friend gets getShot if
 * it is Shootable. The bullet is then destroyed unless that object is tagged PhysicsIgnore.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {

	public Vector3 targetPos;
	public float speed;
	public GameObject friend;
	private bool used;
	
	void Start () {
		used = false;	
	}
	
	void Update () {
		if (!GameManager.isPaused()) {
			float distance = speed * Time.deltaTime;
			RaycastHit[] hits;
			hits = Physics.RaycastAll(transform.position, transform.forward, distance);
			// Sorting nearest first means the closest collider is handled; used turns the later
			// hits into no-ops.
			System.Array.Sort(hits, (first, second) => first.distance.CompareTo(second.distance));
			foreach (RaycastHit hit in hits) {
				if (hit.collider.gameObject != friend) {
					weveBeenHit (hit.collider);
				}
			}
			transform.Translate (Vector3.forward * distance);
		}
	}
	
	public void pointMe (Vector3 target) {
		transform.LookAt(target);
	}
	
	void weveBeenHit (Collider other) {
		if (!used) {
			used = true;
			Shootable shootable = other.gameObject.GetComponent<Shootable>();
			if (shootable != null) {
				shootable.getShot ();
			}
			if (!other.gameObject.CompareTag("PhysicsIgnore")) {
				Destroy (gameObject);
			}
		}
	}
}
