/*
 * Holds one message item's visuals; height is the vertical space the message center gives it.
 */
using UnityEngine;

public class MessageInCenter : MonoBehaviour {
  public tk2dSprite sprite;
	public tk2dTextMesh title;
	public tk2dTextMesh description;
	public tk2dButton	getButton;
  public float height = 100f;
}
