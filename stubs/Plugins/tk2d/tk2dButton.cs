// Stand-in for 2D Toolkit's tk2dButton: a sprite button. When clicked it shows its down sprite and
// raises ButtonDownEvent, then on release shows its up sprite, raises ButtonUpEvent, sends
// messageName to targetObject and raises ButtonPressedEvent. The stand-in reads no input: a click
// happens only through Click, which tests call.
using System.Reflection;
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandler(tk2dButton source);

	public Camera viewCamera;
	public string buttonDownSprite = "button_down";
	public string buttonUpSprite = "button_up";
	public string buttonPressedSprite = "button_up";
	public GameObject targetObject;
	public string messageName = "";

	public event ButtonHandler ButtonPressedEvent;
	public event ButtonHandler ButtonDownEvent;
	public event ButtonHandler ButtonUpEvent;

	private tk2dBaseSprite sprite;
	private int buttonDownSpriteId = -1;
	private int buttonUpSpriteId = -1;

	void Start()
	{
		UpdateSpriteIds();
	}

	/// <summary>Looks up the ids of the named sprites again, after a name was changed; a name the sprite's collection lacks is not shown.</summary>
	public void UpdateSpriteIds()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		buttonDownSpriteId = SpriteId(buttonDownSprite);
		buttonUpSpriteId = SpriteId(buttonUpSprite);
	}

	/// <summary>A press and release on the button, as the engine's input would give.</summary>
	internal void Click()
	{
		if (sprite == null)
			UpdateSpriteIds();
		Show(buttonDownSpriteId);
		if (ButtonDownEvent != null)
			ButtonDownEvent(this);
		Show(buttonUpSpriteId);
		if (ButtonUpEvent != null)
			ButtonUpEvent(this);
		if (targetObject != null && messageName.Length > 0)
			SendMessage(targetObject, messageName);
		if (ButtonPressedEvent != null)
			ButtonPressedEvent(this);
	}

	int SpriteId(string name)
	{
		if (sprite == null || sprite.Collection == null || string.IsNullOrEmpty(name))
			return -1;
		return tk2dBaseSprite.IdOf(sprite.Collection, name);
	}

	void Show(int id)
	{
		if (id != -1)
			sprite.spriteId = id;
	}

	// As GameObject.SendMessage: calls the method of that name taking no arguments on every script
	// of the object, if it is active; with no such method the message is logged as unanswered.
	static void SendMessage(GameObject target, string methodName)
	{
		bool received = false;
		foreach (MonoBehaviour script in target.GetComponentsInChildren<MonoBehaviour>())
		{
			if (script.gameObject != target)
				continue;
			for (System.Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (method == null)
					continue;
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
				received = true;
				break;
			}
		}
		if (!received)
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}
}
