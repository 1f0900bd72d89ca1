// The start's helpers for making a level's objects in the layout the game's code looks for.
using UnityEngine;

public static class Layout
{
	public static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return AddChild(parent, name).AddComponent<T>();
	}

	// An NGUI button (its collider tells whether it is enabled) whose click runs the callback, as the scene wires it.
	public static UIButton OnClick(GameObject go, EventDelegate.Callback callback)
	{
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		EventDelegate.Add(button.onClick, callback);
		return button;
	}

	// A control that NGUI sends the finger's events to (a toggle, slider, input, or a game's own button that takes the
	// OnClick message): its collider takes them.
	public static T Control<T>(GameObject parent, string name) where T : Component
	{
		T control = Add<T>(parent, name);
		control.gameObject.AddComponent<BoxCollider>();
		return control;
	}

	// An input whose typing runs the callback, as the scene wires its onChange.
	public static UIInput Input(GameObject parent, string name, EventDelegate.Callback onChange)
	{
		UIInput input = Control<UIInput>(parent, name);
		EventDelegate.Add(input.onChange, onChange);
		return input;
	}
}
