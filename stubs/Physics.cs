// Stand-in of the Unity engine: colliders, bodies and ray casts. It detects no contacts; a
// collider is the box of its object's position and localScale, rotation ignored.
using System;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
	}

	public class CharacterController : Collider {
		// moves without collision
		public void Move (Vector3 motion) {
			transform.position += motion;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;

		// a mass of 1
		public void AddForce (Vector3 force) {
			velocity += force * Time.deltaTime;
		}
	}

	public class ControllerColliderHit {
		public GameObject gameObject;

		public ControllerColliderHit (GameObject hit) {
			gameObject = hit;
		}

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction / direction.magnitude;
		}
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		// the nearest enabled collider that the ray enters; one that it starts inside is not hit
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject g in Engine.scene) {
				Collider box = g.collider;
				if (box == null || !box.enabled) {
					continue;
				}
				Vector3 centre = g.transform.position, half = g.transform.localScale / 2;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int side = -1;
				for (int i = 0; i < 3; i++) {
					float near = (centre[i] - half[i] - ray.origin[i]) / ray.direction[i];
					float far = (centre[i] + half[i] - ray.origin[i]) / ray.direction[i];
					if (float.IsNaN(near) || float.IsNaN(far)) {
						continue;
					}
					if (near > far) {
						float swap = near;
						near = far;
						far = swap;
					}
					if (near > enter) {
						enter = near;
						side = i;
					}
					exit = Math.Min(exit, far);
				}
				if (side < 0 || enter <= 0 || enter > exit || enter > nearest) {
					continue;
				}
				nearest = enter;
				Vector3 normal = Vector3.zero;
				normal[side] = -Math.Sign(ray.direction[side]);
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, normal = normal, collider = box };
			}
			return hitInfo.collider != null;
		}
	}
}
