// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite from a sprite collection. It keeps the
// collection, sprite id, colour, scale and sorting order, and draws nothing.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	protected tk2dSpriteCollectionData collectionInst;

	[SerializeField]
	protected Color _color = Color.white;

	[SerializeField]
	private Vector3 _scale = new Vector3(1f, 1f, 1f);

	[SerializeField]
	private int _spriteId;

	public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName) where T : tk2dBaseSprite
	{
		T sprite = go.AddComponent<T>();
		sprite.SetSprite(spriteCollection, spriteName);
		return sprite;
	}

	public tk2dSpriteCollectionData Collection
	{
		get { return collectionInst; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return collectionInst.spriteDefinitions[_spriteId]; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	// The sprite's renderer keeps the order, as in 2D Toolkit.
	public int SortingOrder
	{
		get { return RequireRenderer().sortingOrder; }
		set { RequireRenderer().sortingOrder = value; }
	}

	void Awake()
	{
		RequireRenderer();
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return CurrentSprite;
	}

	/// <summary>The id of the named sprite in this sprite's collection; 0 when there is none.</summary>
	public int GetSpriteIdByName(string name)
	{
		int id = IdOf(collectionInst, name);
		return id < 0 ? 0 : id;
	}

	/// <summary>Shows the named sprite of the collection; a name not in it is logged and changes nothing.</summary>
	public bool SetSprite(string spriteName)
	{
		return SetSprite(collectionInst, spriteName);
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = IdOf(newCollection, spriteName);
		if (id < 0)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		SetSprite(newCollection, id);
		return true;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collectionInst = newCollection;
		_spriteId = newSpriteId;
	}

	/// <summary>The index of the named sprite in the collection, or -1.</summary>
	internal static int IdOf(tk2dSpriteCollectionData collection, string name)
	{
		tk2dSpriteDefinition[] definitions = collection.spriteDefinitions;
		for (int i = 0; i < definitions.Length; i++)
			if (definitions[i].name == name)
				return i;
		return -1;
	}

	// 2D Toolkit requires a MeshRenderer beside every sprite; the stand-in adds it when missing.
	Renderer RequireRenderer()
	{
		return renderer != null ? renderer : gameObject.AddComponent<MeshRenderer>();
	}
}
