/*
 * Shows the scene's blocker objects while the mainland purchase is missing and hands out cached
 * bit masks for navmesh and physics layers. Each mask getter builds its mask on first use and
 * stores it, with zero as the not-yet-built marker, so a mask that comes out as zero is rebuilt on
 * every call.
 */
using UnityEngine;

public class NavigationManager : CalletorBehaviour
{
    private static NavigationManager sInstance;

    public static NavigationManager Get
    {
        get
        {
            return sInstance;
        }
    }

    public bool MainlandIsLocked
    {
        get
        {
            // This is read from the purchase record on every call rather than cached.
            return !PurchaseManager.Get.GetPurchases().MainlandUnlocked;
        }
    }
    
    public GameObject Blockers;

    protected override void Awake()
    {
        base.Awake();
        sInstance = this;
    }
    
    void Start()
    {
        // Blockers are set once here, so a purchase made later does not change them through this
        // class.
        SetBlockers(MainlandIsLocked);
    }

    private void SetBlockers(bool activatedState)
    {
        if (Blockers != null)
        {
            Blockers.SetActive(activatedState);
        }
    }

    private int mNavMeshWalkableMask = 0;

    public int NavMeshWalkableMask
    {
        get
        {
            if (mNavMeshWalkableMask != 0)
            {
                return mNavMeshWalkableMask;
            }

            // The walkable navmesh mask is the freemium mask plus the Terrain bit. For example,
            // Terrain on layer 3 and freemium on layer 2 give 8 | 4 = 12. The & 31 keeps the shift
            // within the 32 bits of an int.
            mNavMeshWalkableMask = NavMeshFreemiumMask;

            mNavMeshLayerTerrain = NavMesh.GetNavMeshLayerFromName("Terrain");
            mNavMeshWalkableMask |= (1 << (mNavMeshLayerTerrain & 31));

            return mNavMeshWalkableMask;
        }
    }

    private int mLayerMaskWalkable = 0;
    public int LayerMaskWalkable
    {
        get
        {
            if (mLayerMaskWalkable != 0)
            {
                return mLayerMaskWalkable;
            }

            mLayerMaskTerrain = LayerMask.NameToLayer("Terrain");
            // The physics mask covers the Terrain and FreemiumTerrain layers and is built the same
            // way as the navmesh mask.
            mLayerMaskWalkable = (1 << mLayerMaskTerrain);
            
            mLayerMaskFreemiumTerrain = LayerMask.NameToLayer("FreemiumTerrain");
            mLayerMaskWalkable |= (1 << (mLayerMaskFreemiumTerrain & 31));

            return mLayerMaskWalkable;
        }
    }

    private int mNavMeshFreemiumMask = 0;

    public int NavMeshFreemiumMask
    {
        get
        {
            if (mNavMeshFreemiumMask != 0)
            {
                return mNavMeshFreemiumMask;
            }

            mNavMeshLayerFreeimiumTerrain = NavMesh.GetNavMeshLayerFromName("FreemiumTerrain");
            mNavMeshFreemiumMask = (1 << mNavMeshLayerFreeimiumTerrain);
            return mNavMeshFreemiumMask;
        }
    }

    private int mRiverFlowLayerMask = 0;
    public int RiverFlowLayerMask
    {
        get
        {
            if (mRiverFlowLayerMask != 0)
            {
                return mRiverFlowLayerMask;
            }

            int riverFlowLayer = LayerMask.NameToLayer("RiverFlow");
            mRiverFlowLayerMask = (1 << riverFlowLayer);

            return mRiverFlowLayerMask;
        }
    }

    private int mNavMeshLayerTerrain;
    private int mNavMeshLayerFreeimiumTerrain;
    private int mLayerMaskTerrain;
    private int mLayerMaskFreemiumTerrain;
}
