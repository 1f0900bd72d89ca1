/*
 * Shows a page of up to six chapter slots, filled from the storybook folder list in reverse order,
 * through one instance that registers itself on Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterSelection : MonoBehaviour
{
    static ChapterSelection mInstance;

    public List<StorybookChapter> Chapters;

    public ChapterSelection()
    {
    }
    public static ChapterSelection Get
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        // Only the most recently woken instance is kept.
        mInstance = this;
        // Starts hidden until Show enables it.
        gameObject.SetActive(false);
    }

    public void FillChapters(int page)
    {
        var folders = StorybookManager.Get.Storybooks.Folders.Count;
        var startIndex = (page - 1) * 6;
        for (var i = 0; i < 6; i++)
        {
            // Counts back from the last folder: with 10 folders, page 2 gives slot 0 index 3, and
            // slots 4 and 5 go negative, so they are hidden.
            var idx = folders - startIndex - i - 1;
            if (idx < 0)
            {
                // Out of range
                Chapters[i].gameObject.SetActive(false);
            }
            else if (idx < folders)
            {
                // Valid slot
                Chapters[i].gameObject.SetActive(true);
                Chapters[i].Configure(idx);
            }
            else
            {
                // Hide slot
                Chapters[i].gameObject.SetActive(false);
            }
        }
    }

    public void Show(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
