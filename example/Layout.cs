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
}
