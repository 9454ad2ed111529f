// Unity engine stand-in: renderers, materials, meshes, text meshes, particles, gizmos and the blur image effect; they hold state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; props = new Dictionary<string, object>(source.props); }
		public Shader shader;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		T Get<T>(string n) { object v; return props.TryGetValue(n, out v) && v is T ? (T)v : default(T); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetInt(string name, int value) { props[name] = value; }
		public int GetInt(string name) { return Get<int>(name); }
	}

	public sealed class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Renderer : Component {
		Material shared, instance;
		public bool enabled = true;
		public int sortingOrder;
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
		// stand-in: how many meshes the last CombineMeshes took in
		public int combinedCount { get; private set; }
		public void CombineMeshes(CombineInstance[] combine) { combinedCount = combine.Length; }
	}

	public struct CombineInstance {
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class MeshFilter : Component {
		Mesh m;
		public Mesh sharedMesh { get { return m; } set { m = value; } }
		public Mesh mesh { get { return m ?? (m = new Mesh { name = gameObject.name }); } set { m = value; } }
	}

	public sealed class TextMesh : Component {
		public string text;
		public Color color = Color.white;
	}

	public sealed class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		// stand-in: seconds simulated since the last Clear or restart
		public float time { get; set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
		public void Clear(bool withChildren = true) { time = 0; }
		public void Simulate(float t, bool withChildren, bool restart = true, bool fixedTimeStep = true) {
			time = restart ? t : time + t;
			isPlaying = false;
		}
	}

	public sealed class Gizmos {
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class PostEffectsBase : UnityEngine.MonoBehaviour { }

	public class BlurOptimized : PostEffectsBase {
		public int downsample = 1, blurIterations = 2;
		public float blurSize = 3f;
	}
}
