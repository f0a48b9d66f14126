// Stand-in for NotificationCenter (community notification-center script), written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter : MonoBehaviour
{
	static NotificationCenter defaultCenter;
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	// One center for the whole run, on a hidden object created on first use and kept across scenes.
	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
			{
				GameObject go = new GameObject("Default Notification Center");
				defaultCenter = go.AddComponent<NotificationCenter>();
				DontDestroyOnLoad(go);
			}
			return defaultCenter;
		}
	}

	public void AddObserver(Component observer, string name)
	{
		if (observer == null || string.IsNullOrEmpty(name)) return;
		if (!observers.TryGetValue(name, out List<Component> list)) observers[name] = list = new List<Component>();
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void PostNotification(Component aSender, string aName) => PostNotification(new Notification(aSender, aName));

	public void PostNotification(Component aSender, string aName, Hashtable aData) => PostNotification(new Notification(aSender, aName, aData));

	// Sends the notification by name to every observer still alive; destroyed ones are dropped.
	public void PostNotification(Notification aNotification)
	{
		if (aNotification == null || aNotification.name == null) return;
		if (!observers.TryGetValue(aNotification.name, out List<Component> list)) return;
		list.RemoveAll(o => o == null);
		foreach (Component observer in list.ToArray())
			if (observer != null) observer.SendMessage(aNotification.name, aNotification, SendMessageOptions.DontRequireReceiver);
	}
}
