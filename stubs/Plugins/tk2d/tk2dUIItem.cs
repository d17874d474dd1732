// Stand-in for 2D Toolkit's tk2dUIItem: a touchable UI element. It keeps the message it names and
// its target; the stand-in reads no input, so it is never touched.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
}
