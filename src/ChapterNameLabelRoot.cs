/*
 * Keeps a static handle to a title-and-description label panel that hides itself once it wakes and
 * is toggled through Show.
 */
using UnityEngine;



public class ChapterNameLabelRoot : MonoBehaviour {

	static ChapterNameLabelRoot mInstance;

    public UILabel Title;
    public UILabel Description;
    
    public static ChapterNameLabelRoot Get { get { return mInstance; } }


    void Awake()
    {
        // Get returns null until Awake runs, and the last instance to wake replaces any earlier
        // one.
        mInstance = this;

        gameObject.SetActive(false);
    }

    public void Show(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
