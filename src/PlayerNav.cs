/*
 * A CharNav subclass whose overrides only call the base implementations.
 */
using UnityEngine;

public class PlayerNav : CharNav
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Initialise()
	{
		base.Initialise();
	}
}
