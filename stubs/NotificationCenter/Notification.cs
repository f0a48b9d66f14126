// Stand-in for Notification (the message object of the community notification-center script), written from the game's calls.
using System.Collections;
using UnityEngine;

public class Notification
{
	public Component sender;
	public string name;
	public Hashtable data;

	public Notification(Component aSender, string aName) : this(aSender, aName, null) { }

	public Notification(Component aSender, string aName, Hashtable aData)
	{
		sender = aSender;
		name = aName;
		data = aData;
	}
}
