using UnityEngine;

public class BookDescription : CalletorBehaviour
{
    public UITexture ChapterImage;
    public UILabel Description;


    public static BookDescription Get
    {
        get { return mInstance; }
    }

    private static BookDescription mInstance;

	private void Awake()
	{
		mInstance = this;
		gameObject.SetActive(false);
	}
	/// <summary>
	/// The index is zero-padded to three digits; for example, 7 loads
	/// "Textures/Chapters/Chapter007".
	/// </summary>
	public void Configure(int chapterIndex, string description)
	{
        string path = "Textures/Chapters/Chapter" + chapterIndex.ToString("D3");
        Texture2D image = Resources.Load<Texture2D>(path);
        ChapterImage.mainTexture = image;
        Description.text = description;
    }

    /// <summary>
    /// The popup hides itself after 5 seconds. Calling Hide also goes through here, and it cancels
    /// any pending hide without scheduling another.
    /// </summary>
    public void Show(bool enable)
    {
		gameObject.SetActive(enable);
        CancelInvoke("Hide");
        if (enable)
            Invoke("Hide", 5);
    }

    public void Hide()
    {
		Show(false);
    }
}
