// Stand-in for the Unity engine: textures, materials, cameras, renderers, lights and particle
// systems. They hold their values and never draw.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class Texture : Object
	{
		[NonSerialized] internal Color32[] pixels;
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		internal Color32[] Pixels { get { if (pixels == null) pixels = new Color32[width * height]; return pixels; } }
	}

	public class RenderTexture : Texture
	{
		/// <summary>The target that GL.Clear and Texture2D.ReadPixels work on (Graphics.SetRenderTarget sets it).</summary>
		public static RenderTexture active;
		public RenderTextureFormat format;
		public int depth;
		[NonSerialized] bool created;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
		public bool Create() { created = true; return true; }
		public bool IsCreated() { return created; }
		/// <summary>The contents become undefined: here they are dropped.</summary>
		public void DiscardContents() { pixels = null; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		/// <summary>Shaders need no compiling here.</summary>
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		/// <summary>A material from shader source; its shader is named as the source names it.</summary>
		[Obsolete] public Material(string contents) : this(Shader.Find(System.Text.RegularExpressions.Regex.Match(contents ?? "", "Shader\\s*\"([^\"]*)\"").Groups[1].Value)) { }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		internal void CopyProperties() { props = new Dictionary<string, object>(props); }

		T Get<T>(string key) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : default(T); }
		public bool HasProperty(string name) { return props.ContainsKey(name); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get<Color>(name); }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public Vector4 GetVector(string name) { return Get<Vector4>(name); }
		public void SetMatrix(string name, Matrix4x4 value) { props[name] = value; }
		public Matrix4x4 GetMatrix(string name) { return Get<Matrix4x4>(name); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetVector("_MainTex_ST_Offset"); } set { SetVector("_MainTex_ST_Offset", value); } }
	}

	public static class Graphics
	{
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
		/// <summary>Draws a texture on the screen: there is no screen, so nothing happens.</summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
		/// <summary>Copies source into dest (null: the screen); a material gets source as its _MainTex.</summary>
		public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (mat != null) mat.mainTexture = source;
			if (dest == null || source == null) return;
			dest.width = source.width; dest.height = source.height;
			dest.pixels = source.pixels == null ? null : (Color32[])source.pixels.Clone();
		}
	}

	public class Camera : Behaviour
	{
		public static Camera current { get; internal set; }
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		Rect viewport = new Rect(0, 0, 1, 1);
		public Rect rect { get { return viewport; } set { viewport = value; } }
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(viewport.x * w, viewport.y * h, viewport.width * w, viewport.height * h);
			}
			set { viewport = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		[NonSerialized] float aspectSet = -1f;
		/// <summary>Width over height of the view, unless set.</summary>
		public float aspect
		{
			get { Rect r = pixelRect; return aspectSet > 0f ? aspectSet : r.height > 0f ? r.width / r.height : 1f; }
			set { aspectSet = value; }
		}
		/// <summary>The texture being rendered into: the target texture (null for the screen).</summary>
		public RenderTexture activeTexture { get { return targetTexture; } }

		/// <summary>Renders this camera once now: messages and image effects run, nothing is drawn.</summary>
		public void Render() { EngineHost.RenderCamera(this); }

		/// <summary>Projects a world point to pixels (z: distance in front of the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * v.z;
			float x = halfH == 0f ? 0f : v.x / (halfH * aspect), y = halfH == 0f ? 0f : v.y / halfH;
			Rect r = pixelRect;
			return new Vector3(r.x + (x + 1f) / 2f * r.width, r.y + (y + 1f) / 2f * r.height, v.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool instanced;
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>The first read gives this renderer its own copies of its materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
					instanced = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; instanced = true; }
		}
		public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { sharedMaterial = value; instanced = true; } }
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		internal void CopyArrays() { verts = (Vector3[])verts.Clone(); }
	}

	public class Light : Behaviour { }

	/// <summary>Plays from when its object is enabled; alive while its particles can last.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop;
		public float playbackSpeed = 1f;
		[NonSerialized] float playStart = Time.time;
		float Elapsed { get { return (Time.time - playStart) * playbackSpeed; } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			bool self = gameObject.activeInHierarchy && (float.IsNaN(stopTime)
				? loop || Elapsed < duration + startLifetime
				: !cleared && (Time.time - stopTime) * playbackSpeed < startLifetime && (loop || Elapsed < duration + startLifetime));
			if (self || !withChildren) return self;
			return GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
		}
		public float startSize = 1f;
		[NonSerialized] float stopTime = float.NaN;
		[NonSerialized] bool cleared;
		/// <summary>Seconds into the current cycle; setting it moves the start.</summary>
		public float time
		{
			get { float e = Elapsed; return loop && duration > 0f ? e % duration : Mathf.Min(e, duration); }
			set { playStart = Time.time - (playbackSpeed != 0f ? value / playbackSpeed : 0f); }
		}
		public void Play() { playStart = Time.time; stopTime = float.NaN; cleared = false; }
		/// <summary>Stops emitting; the particles out live their lifetime.</summary>
		public void Stop() { if (float.IsNaN(stopTime)) stopTime = Time.time; }
		/// <summary>Removes the particles out.</summary>
		public void Clear() { cleared = true; }
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

}
