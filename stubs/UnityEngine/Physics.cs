// Unity engine stand-in: colliders, Physics.Raycast against world-space boxes, and the Camera's projections.
using System;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		// world-space axis-aligned box; false when this collider has none
		internal virtual bool WorldBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		// the world-space bounds of the transformed box (exact for flips and quarter turns)
		internal override bool WorldBox(out Vector3 min, out Vector3 max) {
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 c = m.MultiplyPoint3x4(center), h = Vector3.zero;
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++) h[i] += Math.Abs(m[i, j] * size[j]) * 0.5f;
			min = c - h; max = c + h;
			return true;
		}
	}

	public class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// nearest enabled BoxCollider on an active GameObject whose layer is in the mask; a ray that starts inside a box does not hit it
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = float.PositiveInfinity;
			foreach (Collider col in Object.FindObjectsOfType<Collider>()) {
				Vector3 min, max;
				if (!col.enabled || !col.gameObject.activeInHierarchy || (layerMask & (1 << col.gameObject.layer)) == 0 || !col.WorldBox(out min, out max)) continue;
				float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					if (Math.Abs(d[i]) < 1e-9f) {
						miss = origin[i] < min[i] || origin[i] > max[i];
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tIn) { tIn = t1; axis = i; }
					if (t2 < tOut) tOut = t2;
					miss = tIn > tOut;
				}
				if (miss || axis < 0 || tIn < 0 || tIn > maxDistance || tIn >= best) continue;
				best = tIn;
				hitInfo = new RaycastHit { point = origin + d * tIn, distance = tIn, collider = col };
			}
			return hitInfo.collider != null;
		}
	}

	// orthographic projection from the transform's position and rotation; viewport z = distance along the view direction
	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public int pixelHeight { get { return Screen.height; } }

		// half extents of the view
		Vector2 Half() { return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize); }
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half();
			return new Vector3(v.x / (2 * h.x) + 0.5f, v.y / (2 * h.y) + 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) {
			Vector2 h = Half();
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * 2 * h.x, (p.y - 0.5f) * 2 * h.y, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / pixelHeight, p.z));
		}
		// from Unity's default near plane (0.3) along the view direction
		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f)), transform.rotation * Vector3.forward);
		}
	}
}
