// Stand-in for the Unity engine: sphere colliders, rays, the character controller and the navigation agent.
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class CharacterController : Collider {
		/// <summary>
		/// Moves straight through everything, only keeping y at 0 or above, whereas Unity's
		/// CharacterController stops at colliders in its way.
		/// </summary>
		public void Move(Vector3 motion) {
			Vector3 moved = transform.position + motion;
			moved.y = Mathf.Max(moved.y, 0);
			transform.position = moved;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) {
			var hits = new List<RaycastHit>();
			direction = direction * (1 / direction.magnitude);
			foreach (Collider collider in Host.liveComponents<Collider>()) {
				Vector3 offset = origin - collider.transform.position;
				float along = Vector3.Dot(offset, direction);
				float outside = Vector3.Dot(offset, offset) - collider.radius * collider.radius;
				float reach = along * along - outside;
				float entry = -along - System.MathF.Sqrt(reach);
				if (!collider.isTrigger && outside > 0 && along < 0 && reach >= 0 && entry <= distance) {
					hits.Add(new RaycastHit { collider = collider, distance = entry });
				}
			}
			return hits.ToArray();
		}
	}

	public class NavMeshAgent : Behaviour {
		public float speed;
		public float stoppingDistance;
		internal Vector3? destination;

		public void SetDestination(Vector3 target) {
			destination = target;
		}

		internal void walk() {
			Vector3 way = destination.Value - transform.position;
			way.y = 0;
			float step = Mathf.Clamp(way.magnitude - stoppingDistance, 0, speed * Time.deltaTime);
			if (step > 0) {
				transform.position = transform.position + way * (step / way.magnitude);
			}
		}
	}
}
