// Stand-in for UnityEngine.Material (Unity 4.x): a shader and the values set for it; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		public Shader shader { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy: same shader, and the values set on the source.</summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_floats = new Dictionary<string, float>(source._floats);
			_vectors = new Dictionary<string, Vector4>(source._vectors);
			_textures = new Dictionary<string, Texture>(source._textures);
		}

		public Texture mainTexture
		{
			get
			{
				Texture t;
				return _textures.TryGetValue("_MainTex", out t) ? t : null;
			}
			set { _textures["_MainTex"] = value; }
		}

		/// <summary>0 for a value never set.</summary>
		public float GetFloat(string name)
		{
			float f;
			return _floats.TryGetValue(name, out f) ? f : 0f;
		}

		public void SetFloat(string name, float value)
		{
			_floats[name] = value;
		}

		public void SetVector(string name, Vector4 value)
		{
			_vectors[name] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			_textures[name] = value;
		}
	}
}
