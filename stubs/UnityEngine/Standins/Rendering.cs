// Stand-in for the engine's renderers, materials, shaders, quality and render settings and gizmos: they keep what the game sets and draw nothing. See README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];
		bool mInstanced;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// The first material; a renderer with none gets a blank placeholder.
		public Material material
		{
			get
			{
				if (mMaterials.Length == 0)
				{
					mMaterials = new Material[] { new Material(Shader.Find("Diffuse")) };
				}
				return materials[0];
			}
			set { materials = new Material[] { value }; }
		}

		// As in the engine, the first read gives this renderer its own copies of the materials it was given.
		public Material[] materials
		{
			get
			{
				if (!mInstanced)
				{
					mMaterials = Array.ConvertAll(mMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
					mInstanced = true;
				}
				return (Material[])mMaterials.Clone();
			}
			set
			{
				mMaterials = value ?? new Material[0];
				mInstanced = false;
			}
		}

		internal override void ResetEngineState(GameObject go)
		{
			base.ResetEngineState(go);
			mInstanced = false;
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}

	public class Material : Object
	{
		Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		Dictionary<string, float> mFloats = new Dictionary<string, float>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			mColors = new Dictionary<string, Color>(source.mColors);
			mFloats = new Dictionary<string, float>(source.mFloats);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			mColors[propertyName] = value;
		}

		// A colour never set reads as white, the usual shader default.
		public Color GetColor(string propertyName)
		{
			return mColors.TryGetValue(propertyName, out Color c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			mFloats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			return mFloats.TryGetValue(propertyName, out float f) ? f : 0f;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		// Any name is found; the same name always gives the same Shader, so the game's shader comparisons hold.
		public static Shader Find(string name)
		{
			if (!sShaders.TryGetValue(name, out Shader shader))
			{
				shader = new Shader { name = name };
				sShaders[name] = shader;
			}
			return shader;
		}
	}

	public sealed class RenderSettings
	{
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public sealed class QualitySettings
	{
		static int sLevel = 5;

		public static string[] names
		{
			get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}

		public static int GetQualityLevel()
		{
			return sLevel;
		}

		public static void SetQualityLevel(int index)
		{
			sLevel = Mathf.Clamp(index, 0, names.Length - 1);
		}

		public static void IncreaseLevel(bool applyExpensiveChanges)
		{
			SetQualityLevel(sLevel + 1);
		}

		public static void DecreaseLevel(bool applyExpensiveChanges)
		{
			SetQualityLevel(sLevel - 1);
		}
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
