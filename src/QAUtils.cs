/*
 * Debug panel that lets a tester step a chapter index up or down and shows it on a label; only
 * SetCurrentChapter writes the index to StorybookManager.
 */
using UnityEngine;

public class QAUtils : CalletorBehaviour
{
	private static QAUtils sQAUtils;

	public UILabel mCurrentChapter;
	public UISprite UpArrow;
	public UISprite DownArrow;

	private int			mChapterIndex;
	private	bool		bShow = false;
	private bool		bEarlyOut = false;

    public static QAUtils Get()
    {
        return sQAUtils;
    }

    protected override void Awake()
    {
        base.Awake();

		// bEarlyOut only silences the OnDestroy log; the rest of the component behaves the same
		// either way.
		if ((Debug.isDebugBuild == false) || (SceneManager.Get.ActiveScene != SceneManager.SCENE_ID.eFRONT_END_SCENE)) 
		{
			bEarlyOut = true;
			Debug.Log("CS: Early Out");
		}

        sQAUtils = this;
    }

	void Start ()
	{
		mChapterIndex = StorybookManager.Get.CurrentChapter;
		bShow = true;
	}

	void Update()
	{
		// bShow defers the label refresh until the next Update after any change.
		if (bShow)
		{
			mCurrentChapter.text = mChapterIndex.ToString();
			bShow = false;
		}
	}

	void OnDestroy()
	{
		if (bEarlyOut)
		{
			return;
		}

		Debug.Log("QAUtils - Jimmying Level to " + mChapterIndex);
	}

	public void UpButtonPressed()
	{
		mChapterIndex++;
		// Clamped to the last chapter: with 5 chapters, pressing up at index 4 leaves it at 4.
		if (mChapterIndex >= BRIMENIXInteractionManager.Get().chapters.Count)
		{
			mChapterIndex = BRIMENIXInteractionManager.Get().chapters.Count - 1;
		}
		bShow = true;
	}

	public void DownButtonPressed()
	{
		// Clamped at zero, so pressing down at the first chapter leaves it there.
		mChapterIndex--;
		if (mChapterIndex < 0)
		{
			mChapterIndex = 0;
		}
		bShow = true;
	}

	public void SetCurrentChapter(int iChap)
	{
		mChapterIndex = iChap;
		StorybookManager.Get.CurrentChapter = mChapterIndex;
	}

}
