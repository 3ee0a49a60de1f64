// Stand-in for the NGUI widget kit's events (EventDelegate, UIButton, UIEventTrigger,
// UICenterOnClick): a tap's OnClick runs a button's delegates, OnPress(bool) runs a trigger's press
// or release delegates, and a tapped scroll-view item is centred in its panel.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A public method on a script, called by name.</summary>
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate (MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the method (optional parameters take their defaults); false if there is none to call.</summary>
	public bool Execute ()
	{
		if (target == null || string.IsNullOrEmpty (methodName)) {
			return false;
		}
		MethodInfo method = null;
		foreach (MethodInfo m in target.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance)) {
			if (m.Name == methodName && (method == null || m.GetParameters ().Length < method.GetParameters ().Length)) {
				method = m;
			}
		}
		if (method == null) {
			Debug.LogError ("EventDelegate: " + target.GetType () + " has no public method " + methodName);
			return false;
		}
		ParameterInfo[] ps = method.GetParameters ();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) {
			Type t = ps [i].ParameterType;
			args [i] = ps [i].HasDefaultValue ? ps [i].DefaultValue : t.IsValueType ? Activator.CreateInstance (t) : null;
		}
		try {
			method.Invoke (target, args);
		} catch (Exception e) {
			EngineLoop.Report (e);
		}
		return true;
	}

	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) {
			return;
		}
		foreach (EventDelegate d in list.ToArray ()) {
			if (d != null) {
				d.Execute ();
			}
		}
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate> ();

	public void OnClick ()
	{
		if (!enabled) {
			return;
		}
		UIButton previous = current;
		current = this;
		EventDelegate.Execute (onClick);
		current = previous;
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate> ();
	public List<EventDelegate> onRelease = new List<EventDelegate> ();

	public void OnPress (bool pressed) { EventDelegate.Execute (pressed ? onPress : onRelease); }
}

/// <summary>
/// On a scroll-view item: a tap moves the nearest parent panel so that this item sits at the centre
/// of the panel's clip region (the panel moves by the gap, its clip offset the other way).
/// </summary>
public class UICenterOnClick : MonoBehaviour
{
	public void OnClick ()
	{
		UIPanel panel = null;
		for (Transform t = transform.parent; t != null && panel == null; t = t.parent) {
			panel = t.GetComponent<UIPanel> ();
		}
		if (panel == null) {
			return;
		}
		Vector3 p = panel.transform.position, item = transform.position;
		float dx = p.x + panel.baseClipRegion.x + panel.clipOffset.x - item.x;
		float dy = p.y + panel.baseClipRegion.y + panel.clipOffset.y - item.y;
		panel.transform.localPosition += new Vector3 (dx, dy, 0);
		panel.clipOffset -= new Vector2 (dx, dy);
	}
}
