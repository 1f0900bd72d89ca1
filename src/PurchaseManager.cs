using System.IO;
using UnityEngine;

/// <summary>
/// Game wide manager class for tracking if Mainland has been purchased or not.
/// </summary>
public class PurchaseManager : CalletorBehaviour
{
    private static PurchaseManager mInstance;

    // The saved data for this class
    private Purchases mPurchases;

    /// <summary>
    /// Gets the singleton instance of the object
    /// </summary>
    public static PurchaseManager Get
    {
        get
        {
            return mInstance;
        }
    }

    public bool GotProductData
    {
        get;
        set;
    }

    public bool PurchaseInProgress
    {
        get;
        set;
    }

    protected override void Awake()
    {
        // No duplicate check: the last instance to run Awake becomes the singleton.
        mInstance = this;
    }

    /// <summary>
    /// Gets the saved purchases object.
    /// </summary>
    public Purchases GetPurchases()
    {
        // Loaded lazily on first access. Later calls return the same object.
        if (mPurchases == null)
        {
            LoadPurchases();
        }

        return mPurchases;
    }

    /// <summary>
    /// Load the saved purchases object from disk, or create it.
    /// </summary>
    private void LoadPurchases()
    {
        if (File.Exists(Purchases.PATH_AND_FILE_NAME))
        {
            mPurchases = Serialization.FromFile<Purchases>(Purchases.PATH_AND_FILE_NAME);
        }
        else
        {
            // With no file present, a default is created and written at once, so the next launch
            // loads it from disk.
            mPurchases = new Purchases();
            mPurchases.Save();
        }
    }
}
