using UnityEngine;

/// <summary>
/// Base handler for a scroll panel.
/// </summary>
public class UIScrollPanelHandler : CalletorBehaviour
{
	/// <summary>
	/// Prefab of the panel items.
	/// </summary>
	protected Object _prefab;

	/// <summary>
	/// Grid holding the panel content.
	/// </summary>
	protected UIGrid _gridContent;

	/// <summary>
	/// Awake this instance
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Destroys all children of the scroll panel.
	/// </summary>
	protected void ResetScrollPanel()
	{
		foreach ( Transform child in transform )
		{
			// Destroy is deferred to the end of the frame, so the old children still exist during
			// the rest of this frame.
			Object.Destroy( child.gameObject );
		}
	}
}
