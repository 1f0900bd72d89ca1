using UnityEngine;

/// <summary>
/// The studio's base class for every component of the game.
/// </summary>
public class CalletorBehaviour : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	/// <summary>
	/// Finds a child of this object, at any depth, by its exact name.
	/// </summary>
	public GameObject FindChild(string name)
	{
		return FindChildWhere(transform, child => child.name == name);
	}

	/// <summary>
	/// Finds a child of this object, at any depth, whose name contains the given text.
	/// </summary>
	public GameObject FindChildContains(string namePart)
	{
		return FindChildWhere(transform, child => child.name.Contains(namePart));
	}

	static GameObject FindChildWhere(Transform parent, System.Predicate<Transform> match)
	{
		foreach (Transform child in parent)
		{
			if (match(child))
			{
				return child.gameObject;
			}
			GameObject found = FindChildWhere(child, match);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
