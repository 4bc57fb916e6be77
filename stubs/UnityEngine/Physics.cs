// Stand-in for Unity's Camera, Collider, BoxCollider and Physics: boxes around their objects in x and
// y, the camera mapping screen points to the same world x and y. Nothing is rendered.
namespace UnityEngine {
	public class Camera : Behaviour {
		/// <summary>
		/// The camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray(new Vector3(position.x, position.y, transform.position.z));
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return new Vector3(position.x, position.y, transform.position.z + position.z);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Vector3 extent { get { return new Vector3(); } }

		internal bool isLive { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isTemplate; } }

		internal bool Holds (float x, float y, Vector3 margin) {
			Vector3 center = transform.position;
			return System.Math.Abs(x - center.x) <= extent.x / 2f + margin.x && System.Math.Abs(y - center.y) <= extent.y / 2f + margin.y;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);
		internal override Vector3 extent { get { return size; } }
	}

	public static class Physics {
		/// <summary>
		/// Hits the nearest enabled collider of an active object whose box holds the ray's x and y.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			foreach (GameObject go in PlayerLoop.objects.ToArray()) {
				foreach (Component component in go.components) {
					if (component is Collider collider && collider.isLive && collider.Holds(ray.origin.x, ray.origin.y, new Vector3())
						&& (hitInfo.collider == null || collider.transform.position.z < hitInfo.collider.transform.position.z)) {
						hitInfo.collider = collider;
					}
				}
			}
			return hitInfo.collider != null;
		}
	}
}
