using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// What the shop and bank tests share: StartScene with one world, the log of a step, and the
/// screen parts a prefab would hold.
/// </summary>
public abstract class ShopTest : TestGame
{
	protected string SavePath
	{
		get { return Path.Combine(saveFolder, "save.dat"); }
	}

	/// <summary>StartScene, as the host builds it, with one world of four levels, the first <paramref name="completed"/> of them won.</summary>
	protected static void StartScene(int completed)
	{
		Program.BuildStartScene(new List<WorldDefinition>
		{
			new WorldDefinition { worldType = WorldTypes.FirstBlood, worldName = "world_01_name", levelCount = 4, starsPerLevel = 3, weatherName = "rain" }
		});
		for (int i = 0; i < completed; i++)
			ProfileService.instance.worlds[WorldTypes.FirstBlood].levels[i]._levelResult = LevelResult.Gold;
	}

	/// <summary>
	/// The shop window's tabs and detail panel, as its prefab holds them, with one tab of these
	/// elements (made by Part, each with its background sprite on its root), initialised as
	/// Shop.Init does. The stars buy button sends its message to the panel.
	/// </summary>
	internal static ShopTabsController ShopWindow(params ShopBuyElement[] elements)
	{
		return ShopWindow(new[] { elements });
	}

	/// <summary>The same with a tab for each list of elements.</summary>
	internal static ShopTabsController ShopWindow(params ShopBuyElement[][] tabElements)
	{
		ShopElementInfo info = Part<ShopElementInfo>();
		info.buyUpgradeForStarsButton.AddComponent<tk2dButton>().targetObject = info.gameObject;
		ShopTabsController tabs = Part<ShopTabsController>();
		tabs.shopElementInfo = info;
		info.gameObject.SetActive(true);
		tabs.gameObject.SetActive(true);
		foreach (ShopBuyElement[] elements in tabElements)
		{
			ShopTab tab = Part<ShopTab>();
			tab.controller = tabs;
			tabs.tabs.Add(tab);
			tab.icon = elements[0];
			foreach (ShopBuyElement element in elements)
			{
				element.gameObject.AddComponent<tk2dSprite>().SetSprite(element.icon.Collection, 0);
				element.tab = tab;
				tab.elements.Add(element);
				element.gameObject.SetActive(true);
			}
			tab.gameObject.SetActive(true);
		}
		tabs.Init();
		return tabs;
	}

	/// <summary>What the game writes to the log while <paramref name="step"/> runs.</summary>
	protected static string Logged(Action step)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { step(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>
	/// A script on an inactive scene object, its fields filled as its prefab fills them: strings
	/// empty, each GameObject, text, sprite, table or transform field a child object carrying it
	/// (sprites on a collection holding <paramref name="sprites"/>, the first one shown). Activate it
	/// once the rest is set.
	/// </summary>
	protected static T Part<T>(params string[] sprites) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		return Fill<T>(go, name => new GameObject(name), sprites);
	}

	/// <summary>The same, as a prefab under <paramref name="path"/> that the game instantiates.</summary>
	protected static T Prefab<T>(string path) where T : MonoBehaviour
	{
		T script = Fill<T>(Engine.Prefab(path), Engine.Prefab);
		Resources.Register(path, script.gameObject);
		return script;
	}

	static T Fill<T>(GameObject go, Func<string, GameObject> make, params string[] sprites) where T : MonoBehaviour
	{
		T script = go.AddComponent<T>();
		tk2dSpriteCollectionData collection = make("sprites").AddComponent<tk2dSpriteCollectionData>();
		List<string> names = new List<string>(sprites) { "blank" };
		collection.spriteDefinitions = names.ConvertAll(n => new tk2dSpriteDefinition { name = n }).ToArray();
		for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(script) != null)
					continue;
				if (f.FieldType == typeof(string))
				{
					f.SetValue(script, "");
					continue;
				}
				Type type = f.FieldType;
				if (type != typeof(GameObject) && type != typeof(Transform) && type != typeof(tk2dTextMesh) && type != typeof(Table) && type != typeof(tk2dSprite))
					continue;
				GameObject child = make(f.Name);
				child.transform.parent = go.transform;
				if (type == typeof(GameObject))
					f.SetValue(script, child);
				else if (type == typeof(Transform))
					f.SetValue(script, child.transform);
				else if (type == typeof(tk2dTextMesh))
					f.SetValue(script, child.AddComponent<tk2dTextMesh>());
				else if (type == typeof(Table))
					f.SetValue(script, child.AddComponent<Table>());
				else
				{
					tk2dSprite sprite = child.AddComponent<tk2dSprite>();
					sprite.SetSprite(collection, 0);
					f.SetValue(script, sprite);
				}
			}
		return script;
	}
}
