using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour. It is created on first use and kept
/// across scene loads.
/// </summary>
public class CalletorUtils : CalletorBehaviour
{
	private static CalletorUtils sInstance;

	public static CalletorUtils Get
	{
		get
		{
			if (sInstance == null)
			{
				GameObject host = new GameObject("CalletorUtils");
				DontDestroyOnLoad(host);
				sInstance = host.AddComponent<CalletorUtils>();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// The game always runs as a built player, never inside the editor, so the store is used for
	/// purchases.
	/// </summary>
	public static bool RunningOnDevice
	{
		get { return true; }
	}

	protected override void Awake()
	{
		base.Awake();
		sInstance = this;
	}

	public void DoCoroutine(IEnumerator routine)
	{
		StartCoroutine(routine);
	}
}
