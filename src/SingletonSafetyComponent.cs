/*
 * Keeps one GameObject per UniqueIdentifier across scene loads, using a static list of identifiers
 * registered so far.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonSafetyComponent : CalletorBehaviour
{
	public string UniqueIdentifier;

	private static List<string> sIDs;

	/// <summary>
	/// base.Awake is never called here, unlike in the other CalletorBehaviour subclasses.
	/// </summary>
	protected override void Awake()
	{
		if (sIDs == null)
		{
			DebugUtils.LogMessage("Singleton: Static initialising.");
			sIDs = new List<string>();
		}

		// An object with no identifier is neither registered nor kept across loads.
		if (UniqueIdentifier == null || UniqueIdentifier == "")
		{
			DebugUtils.LogError("EEK! Singleton object with no name assigned. THIS IS BAD.");
			return;
		}

		if (sIDs.Contains(UniqueIdentifier))
		{
			DebugUtils.LogMessage("Singleton: " + UniqueIdentifier + " - Second instance here, killing off.");
			// Later copy with a known identifier destroys its whole GameObject.
			Destroy(this.gameObject);
			return;
		}

		DebugUtils.LogMessage("Singleton: New entry added: " + UniqueIdentifier);
		// Identifiers are only added, never removed.
		sIDs.Add(UniqueIdentifier);

		DontDestroyOnLoad(this.gameObject);
	}
}
