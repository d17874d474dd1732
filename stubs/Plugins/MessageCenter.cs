// Stand-in for the maker's message center (news sent to players from a server). There is no
// server here: it holds no messages, and opening it only logs.
using System.Collections.Generic;
using UnityEngine;

public class MessageCenter
{
	public static readonly MessageCenter Instance = new MessageCenter();

	public readonly List<MessageInCenter> Messages = new List<MessageInCenter>();

	public void OpenMessageCenter()
	{
		Debug.Log("MessageCenter: no messages");
	}
}
