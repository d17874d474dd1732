using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A new game started as the host starts it, and the windows these tests open made as their
/// prefabs would be.
/// </summary>
public abstract class ProfileGame : TestGame
{
	/// <summary>Starts the program as the host does and runs its first frame (the main menu may open the daily gift window).</summary>
	internal static MainWorkflow Boot()
	{
		Program.Register();
		Engine.Run(1);
		return GameService.instance.mainWorkflow;
	}

	/// <summary>Registers the prefab "ui.window.&lt;type&gt;": a WindowPanelController and the window's script.</summary>
	internal static T Window<T>(WindowTypes type) where T : MainWindowScript
	{
		GameObject go = Engine.Prefab("ui.window." + type);
		T script = go.AddComponent<T>();
		script.windowController = go.AddComponent<WindowPanelController>();
		script.windowController.mainWindowScript = script;
		Resources.Register("ui.window." + type, go);
		return script;
	}

	/// <summary>
	/// The scene's achievement system: one child per achievement and the row prefab its window
	/// copies; and the two notifications the achievements fetch.
	/// </summary>
	internal static MyAchievementSystem AchievementSystem(params MyAchievement[] achievements)
	{
		GameObject root = new GameObject("Achievements");
		root.SetActive(false);
		MyAchievementSystem system = root.AddComponent<MyAchievementSystem>();
		system.Item = Row("ui.achievement.row");
		foreach (MyAchievement a in achievements)
		{
			a.transform.parent = root.transform;
			a.gameObject.SetActive(true);
		}
		root.SetActive(true);

		GetAchievementWindow done = Window<GetAchievementWindow>(WindowTypes.GetAchievement);
		done.item = Row("content");
		done.item.transform.parent = done.transform;
		done.content = done.item.transform;

		GetRewardNotification reward = Window<GetRewardNotification>(WindowTypes.GetReward);
		reward.StarsText = Child<tk2dTextMesh>(reward, "stars", out reward.Stars);
		reward.CoinsText = Child<tk2dTextMesh>(reward, "coins", out reward.Coins);
		return system;
	}

	/// <summary>An achievement row, as its prefab: picture, title, description and the claim button that sends GetReward to the row.</summary>
	internal static AchievementWindowItem Row(string name)
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("tk2d/BlendVertexColor"));
		AchievementWindowItem item = go.AddComponent<AchievementWindowItem>();
		item.sprite = go.AddComponent<tk2dSprite>();
		item.title = Program.Child(go, "title").AddComponent<tk2dTextMesh>();
		item.description = Program.Child(go, "description").AddComponent<tk2dTextMesh>();
		item.getButton = Program.Child(go, "get").AddComponent<tk2dButton>();
		item.getButton.targetObject = go;
		item.getButton.messageName = "GetReward";
		return item;
	}

	/// <summary>An achievement as the scene holds it, with its logic component; it wakes in AchievementSystem.</summary>
	internal static MyAchievement Achievement<TLogic>(AchievementTypes type, int keyValue, MyAchievement.RewardType reward, int amount) where TLogic : MonoBehaviour
	{
		GameObject go = new GameObject(type.ToString());
		go.SetActive(false);
		MyAchievement a = go.AddComponent<MyAchievement>();
		a.Type = type;
		a.KeyValue = keyValue;
		a.Title = type + "_title";
		a.Description = type + "_description";
		a.TypeOfReward = reward;
		a.RewardAmount = amount;
		go.AddComponent<TLogic>();
		new GameObject("picture").AddComponent<tk2dSprite>().transform.parent = go.transform;
		return a;
	}

	/// <summary>A new child of a prefab, holding a T.</summary>
	internal static T Child<T>(Component parent, string name, out GameObject go) where T : Component
	{
		go = Program.Child(parent.gameObject, name);
		return go.AddComponent<T>();
	}

	/// <summary>Forgets the profile in memory, as a new start of the program would.</summary>
	internal static void ForgetProfile()
	{
		typeof(ProfileService).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}
}
