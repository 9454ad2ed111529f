// Unity engine stand-in: renderers, materials, meshes, text meshes, particles, gizmos and the blur image effect; they hold state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Material source) { name = source.name; props = new Dictionary<string, object>(source.props); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) && v is float ? (float)v : 0; }
		public void SetInt(string name, int value) { props[name] = value; }
	}

	public class Renderer : Component {
		Material shared, instance;
		public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
		// reading material gives this renderer its own copy, as Unity does
		public Material material {
			get {
				if (instance == null && shared != null) instance = shared = new Material(shared);
				return shared;
			}
			set { shared = instance = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class Mesh : Object {
		/// <summary>
		/// The body is empty, so this mesh stays as it was, whereas Unity fills it with the
		/// combined meshes.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine) { }
	}

	public struct CombineInstance {
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class MeshFilter : Component {
		Mesh m;
		public Mesh sharedMesh { get { return m; } set { m = value; } }
		/// <summary>
		/// Returns the shared mesh itself, whereas Unity gives the filter its own copy on first
		/// access.
		/// </summary>
		public Mesh mesh { get { return m ?? (m = new Mesh { name = gameObject.name }); } set { m = value; } }
	}

	public sealed class TextMesh : Component {
		public string text;
	}

	public sealed class ParticleSystem : Component {
		public void Simulate(float t, bool withChildren, bool restart = true, bool fixedTimeStep = true) { }
	}

	public sealed class Gizmos {
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
