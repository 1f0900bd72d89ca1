/*
 * Shows text messages in a speech bubble one page at a time. EnqueueMessageToShow trims the text,
 * splits it into pages by measuring runs of words with the label, and queues a BubbleMessage.
 * Update then displays the head of the queue once nothing is on screen. ShowNextPage moves through
 * the pages and resets the display after the last one. A scale tween grows the window on enqueue
 * and shrinks it on reset, and OnFinishTween deactivates the object after it shrinks, which also
 * stops Update.
 */
using System;
using System.Collections.Generic;

public class BubbleTextHandler : CalletorBehaviour
{
    public delegate  void BubbleTextEventArgs(object sender, BubbleMessage theText);
    public event BubbleTextEventArgs BubbleClosed;

    private static BubbleTextHandler mInstance = null;

    private enum WindowTweenDirection
    {
        IN,
        OUT,
    };

    public static BubbleTextHandler Get()
    {
        return mInstance;
    }

    public BubbleMessage MessageOnDisplay { get; private set; }
    /// <summary>
    /// -1 means no page is shown yet; ShowNextPage increments before showing, so -1 leads to page
    /// 0.
    /// </summary>
    public int MessagePageOnDisplay       { get; private set; }

    float mTimer;

    private TweenScale mScaleTween;

    private WindowTweenDirection mTweenDirection;

    /// <summary>
    /// FIFO: Update always takes index 0.
    /// </summary>
    List<BubbleMessage> mMessageQueue = new List<BubbleMessage>();

    /// <summary>
    /// Found lazily in EnqueueMessageToShow when it is not assigned.
    /// </summary>
    public UILabel mLabel;

    protected override void Awake()
    {
        base.Awake();

        mInstance = this;
        mScaleTween = GetComponent<TweenScale>();

        MessageOnDisplay     = null;
        MessagePageOnDisplay = -1;
    }

    void Start()
    {
        // BRIMENIXInteractionManager.Get() must return an instance here and in OnDestroy, where
        // this handler is removed.
        BRIMENIXInteractionManager.Get().StartConstructingQuestion += HandleAcapelaFinishTalking;

        // OnFinishTween runs when either tween direction finishes and uses mTweenDirection to
        // decide whether to hide.
        mScaleTween.SetOnFinished(OnFinishTween);
    }

    void OnDestroy()
    {
        BRIMENIXInteractionManager.Get().StartConstructingQuestion -= HandleAcapelaFinishTalking;
    }

    private void HandleAcapelaFinishTalking(object sender, EventArgs e)
    {
        // The tutorial is hidden only when the question builder is not active.
        if (!BRIMENIXInteractionManager.Get().QuestionBuilderActive)
        {
            BRIMENIXInteractionManager.Get().HideTutorial();
        }
    }

    void Update()
    {
        // A shown message stays until ShowNextPage passes its last page or it is dequeued; Update
        // never advances pages itself.
        if (MessageOnDisplay == null)
        {
            if (mMessageQueue.Count > 0)
            {
                DisplayMessage(mMessageQueue[0]);
                mMessageQueue.RemoveAt(0);
            }
            else
            {
                // While idle this repeats every frame until OnFinishTween deactivates the object.
                mLabel.text = string.Empty;
                TweenOutWindow();
            }
        }
    }

    ///////////////////////////////////////////
    // MESSAGE QUEUING
    ///////////////////////////////////////////

    public BubbleMessage EnqueueMessageToShow(string text, float timePerPage = -1f)
    {
        if(mLabel == null)
        {
            mLabel = GetComponentInChildren<UILabel>();
        }

        //Remove surrounding whitespace
        char[] charsToTrim = {' ', '\n'};
        // Only spaces and newlines at the ends are trimmed, so the first character starts a word.
        text = text.Trim(charsToTrim);

        // Splitting text
        List<int> pages = SplitTextInPages(text);

        // Null comes back when word starts and ends do not pair up, for example on empty text;
        // nothing is queued.
        if (pages == null)
        {
            return null;
        }

        BubbleMessage message = new BubbleMessage();
        message.Text = text;
        message.PagesStartIndices = pages;
        // A positive time is stored as a single list entry; otherwise PagesDisplayTimes is left as
        // BubbleMessage sets it.
        if (timePerPage > 0f)
        {
            message.PagesDisplayTimes = new List<float>();
            message.PagesDisplayTimes.Add(timePerPage);
        }
        mMessageQueue.Add(message);
        // Runs even when a message is already showing, which restarts the grow animation from
        // zero.
        TweenInWindow();

        // Enbale component
        enabled = true;

        return message;
    }

    public void DequeueMessage(BubbleMessage message)
    {
        mMessageQueue.Remove(message);

        // Compared by reference; clearing the shown message lets Update pick the next queued one
        // on a later frame.
        if (message == MessageOnDisplay)
        {
            ResetDisplayMessage();
        }
    }

    public void ResetDisplayMessage()
    {
        mLabel.text = string.Empty;
        TweenOutWindow();
        MessageOnDisplay     = null;
        MessagePageOnDisplay = -1;
    }

    public void DequeueAll()
    {
        mMessageQueue.Clear();
        ResetDisplayMessage();
    }

    ///////////////////////////////////////////
    // DISPLAY
    ///////////////////////////////////////////

    public bool ShowPage(int page)
    {
        // Assumes MessageOnDisplay is set and page is a valid index; an empty page resets the
        // display.
        string pageText = BuildPageText(MessageOnDisplay, page);
        if (pageText == null)
        {
            ResetDisplayMessage();
            return false;
        }

        DisplayText(pageText);

        mTimer = 0f;
        return true;
    }

    public bool ShowNextPage()
    {
        if (MessageOnDisplay == null)
        {
            ResetDisplayMessage();
            return false;
        }
        MessagePageOnDisplay += 1;
        // Moving past the last page resets and returns false, so callers can keep advancing until
        // they get false.
        if (MessagePageOnDisplay >= MessageOnDisplay.PagesStartIndices.Count)
        {
            ResetDisplayMessage();
            return false;
        }
        return ShowPage(MessagePageOnDisplay);
    }

    ///////////////////////////////////////////
    // PRIVATE FUNCTIONS
    ///////////////////////////////////////////

    private void TweenInWindow()
    {
        // Snaps the scale to the tween's start before activating, so the window always grows from
        // zero.
        mScaleTween.Sample(0f, false);
        gameObject.SetActive(true);
        mScaleTween.PlayForward();

        mTweenDirection = WindowTweenDirection.IN;
    }

    private void TweenOutWindow()
    {
        mScaleTween.PlayReverse();

        mTweenDirection = WindowTweenDirection.OUT;
    }

    private void DisplayMessage(BubbleMessage message)
    {
        MessageOnDisplay     = message;
        MessagePageOnDisplay = -1;
        ShowNextPage();
    }

    private void DisplayText(string text)
    {
        mLabel.text = text;
    }

    ///////////////////////////////////////////
    // HELPER FUNCTIONS
    ///////////////////////////////////////////
    private string BuildPageText(BubbleMessage message, int pageIndex)
    {
        // A page runs from its start index up to the next page's start, or to the end of the text.
        // Example: "Hello big world" with pages [0,10] gives "Hello big " and "world".
        int startChar = message.PagesStartIndices[pageIndex];
        int endChar   = message.Text.Length;

        int nextPage = pageIndex + 1;
        if (nextPage < message.PagesStartIndices.Count)
        {
            endChar = message.PagesStartIndices[nextPage];
        }

        int count = endChar - startChar;
        if (count <= 0)
        {
            return null;
        }

        return message.Text.Substring(startChar, count);
    }

    /// <summary>
    /// Records each index where a non-space follows a space or the start of the text. Only ' '
    /// counts as whitespace, so a newline stays inside a word. Example: "Hi  there" gives [0,4].
    /// </summary>
    private List<int> GetStartsOfWords(string text)
    {
        char whitespaceChar = ' ';
        List<int> startsOfWord = new List<int>();

        char previousChar = whitespaceChar;
        for (int i = 0; i < text.Length; i++)
        {
            char charToCheck = text[i];

            bool isWordStart = previousChar == whitespaceChar && charToCheck != whitespaceChar;
            if (isWordStart)
            {
                startsOfWord.Add(i);
            }

            previousChar = charToCheck;
        }

        return startsOfWord;
    }

    /// <summary>
    /// Records the index of the first space after each word, plus the last index of the text.
    /// Example: "Hi  there" gives [2,8], which pairs one-to-one with the starts.
    /// </summary>
    private List<int> GetEndsOfWords(string text)
    {
        char whitespaceChar = ' ';
        List<int> endsOfWord = new List<int>();

        char previousChar = whitespaceChar;
        for (int i = 0; i < text.Length; i++)
        {
            char charToCheck = text[i];

            bool isWordStart = previousChar != whitespaceChar && charToCheck == whitespaceChar;
            if (isWordStart)
            {
                endsOfWord.Add(i);
            }

            previousChar = charToCheck;
        }

        endsOfWord.Add(text.Length - 1);

        return endsOfWord;
    }

    /// <summary>
    /// Greedy split. From the current first word it tries all remaining words, then drops one word
    /// from the end at a time until the label wraps the run without changing its length. That word
    /// becomes a page start, and the search restarts after the last word taken. Example with three
    /// words where only words 0–1 fit: the first page starts at word 0, the second at word 2.
    /// </summary>
    private List<int> SplitTextInPages(string text)
    {
        List<int> startsOfWord = GetStartsOfWords(text);
        if (startsOfWord == null)
        {
            return null;
        }

        List<int> endsOfWord = GetEndsOfWords(text);
        if (endsOfWord == null)
        {
            return null;
        }

        if (startsOfWord.Count != endsOfWord.Count)
        {
            return null;
        }

        List<int> pages = new List<int>();

        int start = 0;
        int end   = endsOfWord.Count - 1;

        // Lets assume it is is one line at a time!
        mLabel.overflowMethod = UILabel.Overflow.ClampContent;

        bool condition = false;
        while (!condition)
        {
            int charIndexStart = startsOfWord[start];
            int charIndexEnd   = endsOfWord[end];

            // Non-final ends are space indices, so each run includes the trailing space of its
            // last word.
            string stringToCheck = text.Substring(charIndexStart, charIndexEnd - charIndexStart + 1);
            string resultBuilder = string.Empty;
            mLabel.Wrap(stringToCheck, out resultBuilder, mLabel.height);

            bool stringFitsOneLine = stringToCheck.Length == resultBuilder.Length;
            // A single word that does not fit (end <= start) is still taken as its own page, so
            // the loop always moves forward.
            if (stringFitsOneLine || end <= start)
            {
                pages.Add(charIndexStart);

                start = end + 1;
                end   = endsOfWord.Count - 1;
            }
            else
            {
                end--;
            }

            condition = start > endsOfWord.Count - 1;
        }

        return pages;
    }

    public void OnFinishTween()
    {
        // Only the shrink tween hides the object; the finish of the grow tween is ignored.
        if (mTweenDirection == WindowTweenDirection.OUT)
        {
            gameObject.SetActive(false);
        }
    }
}
