/*
 * Declares map and minimap references plus a flag, and on Awake runs only the base class setup.
 */
using UnityEngine;

public class OptimiseMinimap : CalletorBehaviour
{
    private NJGMap mMap;
    private UIMiniMap mMinimap;
    private bool mIsOptimised;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
    }

    private void GenerateMap()
    {
    }
}
