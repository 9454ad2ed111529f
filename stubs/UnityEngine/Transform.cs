// Unity engine stand-in: Transform (parent and children, local and world position, rotation and scale).
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 position {
			get { return p == null ? lp : p.TransformPoint(lp); }
			set { lp = p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }
		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
				return p == null ? m : p.localToWorldMatrix * m;
			}
		}

		public Vector3 TransformPoint(Vector3 v) {
			v = lp + lr * Vector3.Scale(ls, v);
			return p == null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 v) {
			if (p != null) v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
		public void Translate(Vector3 v) { position += rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Transform parent { get { return p; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays) {
			bool was = gameObject.activeInHierarchy;
			Reparent(parent, worldPositionStays);
			UnityHost.ActiveChanged(gameObject, was);
		}
		internal void Reparent(Transform np, bool worldStays) {
			if (ReferenceEquals(np, p)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (p != null) p.children.Remove(this);
			p = np;
			if (np != null) {
				np.children.Add(this);
				gameObject.SetPrefab(np.gameObject.prefab);
			}
			if (!worldStays) return;
			position = pos;
			rotation = rot;
			ls = np == null ? scale : new Vector3(Div(scale.x, np.lossyScale.x), Div(scale.y, np.lossyScale.y), Div(scale.z, np.lossyScale.z));
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		// a child by name, or a path "a/b" below this transform; inactive children too
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) break;
			}
			return t;
		}
	}
}
