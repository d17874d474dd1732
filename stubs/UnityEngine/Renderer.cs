// Stand-in for UnityEngine.Renderer (Unity 4.x): draws nothing; keeps its materials, sorting and bounds.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material _material;
		bool _ownMaterial;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		/// <summary>Nothing is drawn, so this is whatever was set (a zero box by default).</summary>
		public Bounds bounds { get; set; }

		public Material sharedMaterial
		{
			get { return _material; }
			set
			{
				_material = value;
				_ownMaterial = false;
			}
		}

		/// <summary>As in Unity, the first read after a shared material was set gives this renderer its own copy.</summary>
		public Material material
		{
			get
			{
				if (!_ownMaterial && _material != null)
				{
					_material = new Material(_material);
					_ownMaterial = true;
				}
				return _material;
			}
			set
			{
				_material = value;
				_ownMaterial = true;
			}
		}
	}
}
