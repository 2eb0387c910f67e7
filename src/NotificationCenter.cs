using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Passes notifications by name between the scripts. A post calls, on each live observer of that
/// name, the method of that name with the Notification, or with nothing where it takes nothing.
/// </summary>
public class NotificationCenter
{
	private static NotificationCenter defaultCenter;
	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter()
	{
		if (defaultCenter == null)
			defaultCenter = new NotificationCenter();
		return defaultCenter;
	}

	public void AddObserver(Component observer, string name)
	{
		if (!observers.ContainsKey(name))
			observers[name] = new List<Component>();
		if (!observers[name].Contains(observer))
			observers[name].Add(observer);
	}

	public void PostNotification(Component sender, string name)
	{
		PostNotification(sender, name, null);
	}

	public void PostNotification(Component sender, string name, object data)
	{
		if (!observers.ContainsKey(name))
			return;
		Notification notification = new Notification(sender, name, data);
		// Observers destroyed with their level are passed over and dropped.
		observers[name].RemoveAll(observer => !observer);
		foreach (Component observer in observers[name].ToArray())
		{
			MethodInfo method = observer.GetType().GetMethod(name);
			if (observer && method != null)
				method.Invoke(observer, method.GetParameters().Length == 0 ? null : new object[] { notification });
		}
	}
}

public class Notification
{
	public Component sender;
	public string name;
	public object data;

	public Notification(Component sender, string name, object data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
