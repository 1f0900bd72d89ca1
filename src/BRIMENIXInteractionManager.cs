/*
 * Loads the age-specific question lists, storybooks and other design data from Resources in Awake,
 * and drives the Darwin character that shows BRIMENIX replies in a bubble and speaks them through
 * Acapela. A query goes out through BRIMENIXClient, OnQueryReply assembles the text and phonetic
 * replies, and DisplayAndSpeak queues the bubble and subscribes to the speech events that page and
 * close it. A talk ends when speech finishes or when UpdateDarwin's per-frame timer passes its
 * duration. InitialiseDarwin must run after the front-end scene loads, otherwise the null-checking
 * Darwin methods return early.
 */
using System;
using System.Timers;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

///Manage the BRIMENIX question/answer, achievements and settings user interface.
public class BRIMENIXInteractionManager : CalletorBehaviour
{
    /// <summary>
    /// Cut-off for prefacing a reply with a greeting: NextDouble must exceed 0.7, so roughly three
    /// replies in ten get one.
    /// </summary>
    private const double QUESTION_THRESHOLD = 0.7;

    /// <summary>
    /// Ages below 7 use the 4-5 question list and storybook, and ages 7 and over use the 6-7 ones.
    /// </summary>
    public const int BRIMENIX_AGE_PIVOT = 7; 

    /// <summary>
    /// Seconds of talk allowed per character of the longer of the display and speech texts.
    /// </summary>
    private const float MAXIMUM_TIME_PER_CHARACTER = 0.2f;

    public List<QuestionBuilderNode> questionList6_7;

    public List<QuestionBuilderNode> questionList4_5;

    public DictionarySerializable<string, DesignAssetPickup> designAssetPickups;

    public DictionarySerializable<string, DesignAssetAward> designAssetAwards;

    private DictionarySerializable<string, StoryBookElement> storyBook6_7;

    private DictionarySerializable<string, StoryBookElement> storyBook4_5;

    public List<Chapter> chapters;

    private List<Greeting> greetings;

    public DictionarySerializable<string, ActionAsset> actionAssets;

    public DictionarySerializable<string, TerrainAsset> terrainAssets;

    public DictionarySerializable<string, RiverMeshAsset> riverMeshAssets;

    public DictionarySerializable<string, DinosaurAsset> dinosaurs;

    public DictionarySerializable<string, string> tutorialPoints;

    /// <summary>
    /// Set while the question builder is shown, and HideDarwin does nothing while it is true.
    /// </summary>
    private bool mQuestionBuilderActive = false;

    private bool mDarwinInitialised = false;
    /// <summary>
    /// True from ShowDarwin until HideDarwin, so a repeated show or hide does not replay the
    /// animation.
    /// </summary>
    private bool mDarwinOnscreen = false;

    private System.Random greetingRandom = new System.Random();
    private string mLocalReply;

    /// <summary>
    /// Round-robin position into greetings, advanced only when a greeting is actually used.
    /// </summary>
    private int greetingIndex = 0;

    /// <summary>
    /// Seconds elapsed in the current talk, advanced by UpdateDarwin only while the handler reports
    /// talking.
    /// </summary>
    private float mTimeSinceDarwinStartedToTalk = 0f;
    /// <summary>
    /// Limit for the talk timer; positive infinity keeps a talk from ever timing out.
    /// </summary>
    private float mDarwinSpeechDuration = 0f;

    private DarwinAnimatorHandler _darwinAnimationHandler;

    public event System.EventHandler<System.EventArgs> AskedQuestion;
    public event System.EventHandler<System.EventArgs> BRIMENIXReplyed;
    public event System.EventHandler<System.EventArgs> StartConstructingQuestion;
    public event System.EventHandler<System.EventArgs> BubbleTextBoxClosed;

    /// <summary>
    /// Set in Awake. Get returns null before any Awake has run, and a later instance replaces an
    /// earlier one.
    /// </summary>
    private static BRIMENIXInteractionManager sBRIMENIXInteractionManager = null;

    private static Dictionary<string, int> hp;

    public static BRIMENIXInteractionManager Get()
    {
	return sBRIMENIXInteractionManager;
    }

    public bool QuestionBuilderActive
    {
	get
	{
	    return mQuestionBuilderActive;
	}
    }

    protected override void Awake()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: Awake");

	base.Awake();

	sBRIMENIXInteractionManager = this;
	LoadContent();
    }

    void Start()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: Start");

	AchievementManager.Get.Initialise();
    }

    public void Update()
    {
	UpdateDarwin();
    }

    void Destroy()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: Destroy");
    }

    void OnApplicationPause(bool paused) 
    {
    }

    public List<QuestionBuilderNode> GetQuestionList()
    {
	DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: GetQuestionList");

	UserProfile lCurrentUser = UserProfileManager.Get.FetchActiveProfile();

	// With no active profile this falls through to the 6-7 list. For example, age 6 gets
	// questionList4_5 and age 7 gets questionList6_7.
	if (lCurrentUser != null &&
        lCurrentUser.Age < BRIMENIX_AGE_PIVOT)
	{
	    return questionList4_5;
	}
	else
	{
	    return questionList6_7;
	}
    }

    public void OnFrontEndSceneLoaded()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: OnFrontEndSceneLoaded");

        AcapelaAndroid.Get.Initialise();

	    InitialiseDarwin();
    }

    public void ShowQuestionBuilder()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: ShowQuestionBuilder");

        if (_darwinAnimationHandler == null)
        {
            DebugUtils.LogError("EEK! ShowQuestionBuilder - Couldn't find _darwinAnimationHandler! :(");
            return;
        }

	// Question builder mode shows Darwin without talking, so UpdateDarwin's timer stays idle.
	_darwinAnimationHandler.IsTalking = false;
	ShowDarwin();
	mQuestionBuilderActive = true;
    }

    public void ShowTutorialDarwin()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: ShowTutorialDarwin");

        if (_darwinAnimationHandler == null)
        {
            DebugUtils.LogError("EEK! ShowTutorialDarwin - Couldn't find _darwinAnimationHandler! :(");
            return;
        }

	_darwinAnimationHandler.IsTalking = true;
	mTimeSinceDarwinStartedToTalk = 0f;
	// Tutorial speech has no time limit and ends only through HideTutorial or StopTalking.
	mDarwinSpeechDuration = float.PositiveInfinity;
	ShowDarwin(false);
    }

    public void ShowDarwin(bool withFlyOn = true)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: ShowDarwin: withFlyOn: " + withFlyOn);

	// The guard uses the flag rather than the animator state, so a call made during a fly-in is
	// also ignored.
	if (mDarwinOnscreen)
	{
		DebugUtils.LogMessage("ShowDarwin: Darwin is already on (or moving on)");
	    return;
	}

    if (withFlyOn)
    {
        _darwinAnimationHandler.PlayFlyingInAnimation(withFlyOn);
    }
    else
    {
        _darwinAnimationHandler.ShowDarwinNow();
    }

	mDarwinOnscreen = true;
    }

    public void SummonDarwinAndSpeak(string textToDisplay, string textToSpeak)
    { 
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: SummonDarwinAndSpeak: " + textToDisplay + " / " + textToSpeak);

	_darwinAnimationHandler.IsTalking = true;
	mTimeSinceDarwinStartedToTalk = 0f;
	// Example: 40 display characters and 60 speech characters give 60 * 0.2 = 12 seconds before
	// UpdateDarwin removes Darwin.
	mDarwinSpeechDuration = ComputeDarwinSpeechDuration(textToDisplay, textToSpeak);

	ShowDarwin(false);
	// Drops any queued bubble messages before this one is enqueued.
	BubbleTextHandler.Get().DequeueAll();
	// Greetings are off here, so no greeting is prepended to the summoned text.
	DisplayAndSpeak(textToDisplay, textToSpeak, /* useGreeting */false); 
    }

    public void HideDarwin()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: HideDarwin");

	    if (!mDarwinOnscreen)
	    {
		    DebugUtils.LogMessage("HideDarwin: Darwin is already off (or moving off)");
	        return;
	    }

	    // While the question builder is open Darwin stays visible. HideQuestionBuilder clears the
	    // flag before it calls here.
	    if (mQuestionBuilderActive)
	    {
		    DebugUtils.LogMessage("HideDarwin: Question Builder is active, so not doing anything.");
	        return;
	    }


	    _darwinAnimationHandler.HideTalkingDarwinAnimation();

        mDarwinOnscreen = false;
    }

    // Called when the tutorial page is popped
    public void HideTutorial()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: HideTutorial");
	// HideDarwinUI returns false when there is no animator handler, and then nothing else is
	// touched.
	if (!HideDarwinUI())
	{
	    return;
	}

	// Clearing IsTalking stops UpdateDarwin's timer from trying to remove Darwin again later.
	_darwinAnimationHandler.IsTalking = false;
	HideDarwin();

	MenuManager.Get.ShowPreviousMenu();
    }

    // Ends a talk at once: its speech, its bubble and its timer.
    public void StopTalking()
    {
	if (HideDarwinUI())
	{
	    _darwinAnimationHandler.IsTalking = false;
	    HideDarwin();
	}
    }

    // Called when the Question Builder is popped
    public void HideQuestionBuilder()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: HideQuestionBuilder");

	    if (!HideDarwinUI())
	    {
		    return;
	    }

	    // The flag must be cleared first, or HideDarwin would refuse to hide.
	    mQuestionBuilderActive = false;
	    HideDarwin();
    }

    public void SetBubbleText( string textToDisplay, string textToSpeak )
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: SetBubbleText: " + textToDisplay + " / " + textToSpeak);

	// Listeners hear of the reply before it is displayed, and the display is still skipped if the
	// text is empty.
	if (BRIMENIXReplyed != null)
	{
	    BRIMENIXReplyed(this, System.EventArgs.Empty);
	}

	DisplayAndSpeak(textToDisplay, textToSpeak);
    }

    public StoryBookElement QueryStorybook( string xKey)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: StoryBookElement: " + xKey);

	StoryBookElement StoryBook = null;

	UserProfile currentUser = UserProfileManager.Get.FetchActiveProfile();
	DictionarySerializable<string,StoryBookElement> currentStoryBook = 
	    currentUser.Age >= BRIMENIX_AGE_PIVOT ? storyBook6_7 : storyBook4_5;

	// A missing key leaves StoryBook null, and null is returned.
	currentStoryBook.TryGetValue(xKey, out StoryBook);

	return StoryBook;
    }

    public void AskBRIMENIX(string queryString)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: AskBrimenix: " + queryString);

	if (AskedQuestion != null)
	{
	    AskedQuestion(this, System.EventArgs.Empty);
	}

	// The reply arrives later through OnQueryReply, and pending bubbles are cleared right after
	// the query is sent.
	BRIMENIXClient.Get().Query(queryString, OnQueryReply);
	BubbleTextHandler.Get().DequeueAll();
    }

    public bool IsDarwinTalking()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: IsDarwinTalking");

	if (_darwinAnimationHandler == null)
	    return false;

	return _darwinAnimationHandler.IsTalking;
    }

    private void LoadContent()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadContent");

	// Each loader reads one TextAsset under Resources/BRIMENIX and replaces the matching field.
	LoadQuestionsFromXML();
	LoadDesignAssetPickups();
	LoadDesignAssetAwards();
	LoadStoryBookElements();
	LoadChapters();
	LoadActionAssets();
	LoadTerrainAssets();
	LoadRiverMeshAssets();
	LoadDinosaurs();
	LoadTutorialPoints();
	LoadGreetings();
    }

    private void LoadQuestionsFromXML()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadQuestionsFromXML");
	// The concrete node subclasses are passed alongside the list type, because the list's element
	// type is abstract and the data holds entries of these three kinds.
	Type[] types = new Type[]
	    {
		typeof( QuestionNode ),
		typeof( AnswerNode ),
		typeof( PhoneticNode )
	    };

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/QuestionList6-7");
	questionList6_7 = Serialization.DeserialiseFromTextAsset<List<QuestionBuilderNode>>(data, types);

	data = (TextAsset)Resources.Load("BRIMENIX/QuestionList4-5");
	questionList4_5 = Serialization.DeserialiseFromTextAsset<List<QuestionBuilderNode>>(data, types);
    }

	private void LoadDesignAssetPickups()
	{
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadDesignAssetPickups");

		TextAsset lData = (TextAsset) Resources.Load("BRIMENIX/DesignAssetPickups");
		designAssetPickups = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, DesignAssetPickup>>(lData);
	}

	private void LoadDesignAssetAwards()
	{
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadDesignAssetAwards");

		TextAsset lData = (TextAsset) Resources.Load("BRIMENIX/DesignAssetAwards");
		designAssetAwards = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, DesignAssetAward>>(lData);
	}

    private void LoadStoryBookElements()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadStoryBookElements");

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/StoryBook6-7");
	storyBook6_7 = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, StoryBookElement>>(data);

	data = (TextAsset)Resources.Load("BRIMENIX/StoryBook4-5");
	storyBook4_5 = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, StoryBookElement>>(data);
    }

    private void LoadChapters()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadChapters");

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/Chapters");
	chapters = Serialization.DeserialiseFromTextAsset<List<Chapter>>(data);

	// Each chapter's index is its position in the loaded list, so the third chapter gets index 2.
	for (int i = 0; i < chapters.Count; i++)
	{
	    chapters[i].index = i;
	}
    }

    private void LoadActionAssets()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadActionAssets");
	
	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/ActionAssets");
	actionAssets = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, ActionAsset>>(data);
    }

    private void LoadTerrainAssets()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadTerrainAssets");
	
	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/TerrainAssets");
	terrainAssets = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, TerrainAsset>>(data);
    }

    private void LoadRiverMeshAssets()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadRiverMeshAssets");

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/RiverMeshAssets");
	riverMeshAssets = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, RiverMeshAsset>>(data);
    }

    private void LoadDinosaurs()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadDinosaurs");

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/Dinosaurs");
	dinosaurs = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, DinosaurAsset>>(data);
    }

    private void LoadTutorialPoints()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadTutorialPoints");

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/TutorialPoints");
	tutorialPoints = Serialization.DeserialiseFromTextAsset<DictionarySerializable<string, string>>(data);
    }

    private void LoadGreetings()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: LoadGreetings");

	TextAsset data = (TextAsset)Resources.Load("BRIMENIX/Greetings");
	greetings = Serialization.DeserialiseFromTextAsset<List<Greeting>>(data);

    }

    void InitialiseDarwin()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: InitialiseDarwin");

	// The handler is found by GameObject name. If it is absent, the methods that check
	// _darwinAnimationHandler for null return early.
	GameObject darwin = GameObject.Find("DarwinAnimatorHandler");
	if (darwin == null)
	    return;

	_darwinAnimationHandler = darwin.GetComponent<DarwinAnimatorHandler>();
	if (_darwinAnimationHandler == null)
	{
	    DebugUtils.LogError("InitialiseDarwin: EEK! _darwinAnimationHandler is null!");
	    return;
	}

	mDarwinInitialised = true;
    }

    void AssembleBRIMENIXTextualAndPhoneticReplies(BRIMENIXResponse response, ref string textualReply, ref string phoneticReply)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: AssembleBRIMENIXTextualAndPhoneticReplies");

        // Each sub-response adds its ordinary text and its phonetic text, each followed by a
        // newline, so both strings grow in step. For example, sub-responses A and B give A,
        // newline, B, newline before StorybookTextData.Append.
        for (int lSectionIndex = 0; lSectionIndex < response.sections.Length; lSectionIndex++)
        {
            BRIMENIXSection lSection = response.sections[lSectionIndex];

            for (int lSubResponseIndex = 0; lSubResponseIndex < lSection.responses.Length; lSubResponseIndex++)
            {
                BRIMENIXSubResponse lResponse = lSection.responses[lSubResponseIndex];

                textualReply += lResponse.ordinaryText;
				textualReply += "\n";
                phoneticReply += lResponse.phoneticText;
				phoneticReply += "\n";
            }
        }

	textualReply  = StorybookTextData.Append(textualReply);
	phoneticReply = StorybookTextData.Append(phoneticReply);
    }

    float CalculateMessageDisplayTime(int messageNumberOfWords)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: CalculateMessageDisplayTime: " + messageNumberOfWords);

	// Estimates 0.3 seconds per word, so 10 words give 3 seconds.
	float lMessageTime = ((float) messageNumberOfWords) * 0.3f;

	return lMessageTime;
    }

    void Speak(string textToSpeak)
    {
	// Words are counted by splitting on single spaces, so two spaces in a row count as an extra
	// word. The count only feeds the logged estimate.
	int lNoOfWords = textToSpeak.Split(new char[]{' '}).Length; // Ha, in your teeth, regex!

	float lMessageTime = CalculateMessageDisplayTime(lNoOfWords);
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: Speak: [" + textToSpeak + "] estimated time: " + lMessageTime);

        AcapelaAndroid.Get.Speak(textToSpeak);
    }

    //This is called by the Java plugin
    public void AcapelaDone()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: AcapelaDone");
	// Raising the finished event reaches OnAcapelaDidFinishSpeaking while that handler is
	// subscribed.
	Acapela.Get().FireDidFinishSpeakingEvent();
    }

    void OnBubbleTextClosing()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: OnBubbleTextClosing");

	if (BubbleTextBoxClosed != null)
	{
	    BubbleTextBoxClosed(this, System.EventArgs.Empty);
	}
    }

    List<float> CalculateDisplayTimesForPages(BubbleMessage message)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: CalculateDisplayTimesForPages");      
	
	List<float> pageTimes = new List<float>();
	// Every page gets a fixed 5 seconds, whatever its length.
	for(int i=0; i< message.PagesStartIndices.Count;i++)
	{
	    float time = 5f;
	    pageTimes.Add(time);
	}

	return pageTimes;

    }

    bool HideDarwinUI()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: HideDarwinUI");

	if (_darwinAnimationHandler == null)
	    return false;

	// Past the null check this stops speech, resets the bubble and detaches both speech handlers,
	// then returns true so callers continue.
	Acapela.Get().Stop();

	if (BubbleTextHandler.Get())
	{
	    BubbleTextHandler.Get().ResetDisplayMessage();
	}

	// Detaching here keeps a stopped talk's speech events from paging or closing a later bubble.
	Acapela.Get().DidFinishSpeaking -= OnAcapelaDidFinishSpeaking;
	Acapela.Get().WillSpeakWord     -= OnAcapelaWillSpeakWord;

	return true;
    }

    private void DisplayAndSpeak(string textToDisplay, string textToSpeak, bool useGreeting = true)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: DisplayAndSpeak: [" + textToDisplay + "] / [" + textToSpeak + "] useGreeting: " + useGreeting);

	// Empty display text ends the call before any greeting, bubble or speech, even when speech
	// text is present.
	bool lDisplayTextIsValid = !String.IsNullOrEmpty(textToDisplay);
	if (!lDisplayTextIsValid)
	{
	    return;
	}

	// The greeting is prepended after StorybookTextData.Append, so it sits in front of the
	// appended text.
	string localTextReply = StorybookTextData.Append(textToDisplay);
	if (useGreeting)
	{
	    PrefaceGreetings(ref localTextReply, ref textToSpeak);
	}

	BubbleMessage lDisplayMessage = BubbleTextHandler.Get().EnqueueMessageToShow(localTextReply, -1f);

	// A null result means nothing was queued, and then nothing is spoken.
	if (lDisplayMessage == null)
	    return;

	bool lSpeechTextIsValid = !String.IsNullOrEmpty(textToSpeak);
	if (!lSpeechTextIsValid)
	{
	    return;
	}

	// Handlers are attached before Speak is called. Each attachment is matched by a removal in
	// OnAcapelaDidFinishSpeaking, HideDarwinUI or ForciblyRemoveDarwin.
	Acapela.Get().DidFinishSpeaking += OnAcapelaDidFinishSpeaking;
	Acapela.Get().WillSpeakWord     += OnAcapelaWillSpeakWord;

	Speak(textToSpeak);
    }

    private void UpdateDarwin()
    {
	if (_darwinAnimationHandler == null)
	    return;

	if (!_darwinAnimationHandler.IsTalking)
	    return;

	// Time.deltaTime accumulates each frame only while talking. Once the total reaches
	// mDarwinSpeechDuration, Darwin is removed and BubbleTextBoxClosed fires even if speech is
	// still running.
	mTimeSinceDarwinStartedToTalk += Time.deltaTime;

	if (mTimeSinceDarwinStartedToTalk < mDarwinSpeechDuration)
	    return;

		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: UpdateDarwin: stopping darwin.");

	// Cleared first so later frames stop counting.
	_darwinAnimationHandler.IsTalking = false;

	ForciblyRemoveDarwin();

	OnBubbleTextClosing();
    }

    private void ForciblyRemoveDarwin()
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: ForciblyRemoveDarwin:");
	Acapela.Get().DidFinishSpeaking -= OnAcapelaDidFinishSpeaking;
	Acapela.Get().WillSpeakWord -= OnAcapelaWillSpeakWord;
	BubbleTextHandler.Get().ResetDisplayMessage();
	// HideDarwin still refuses while the question builder is active.
	HideDarwin();
    }

    void OnAcapelaWillSpeakWord( object sender, AcapelaWillSpeakWordEventArgs args)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: OnAcapelaWillSpeakWord");
	BubbleMessage msg =  BubbleTextHandler.Get().MessageOnDisplay;
	if(msg == null)
	    return;

	int currentPage = BubbleTextHandler.Get().MessagePageOnDisplay;

	//We've displayed the last page
	int nextPageNo = currentPage+1;
	// With no next page, the last page is already showing.
	if(nextPageNo >= msg.PagesStartIndices.Count)
	    return;

	// Example: pages start at 0 and 120 with page 0 showing. A word at location 125 moves the
	// bubble to page 1, while a word at 80 does not; each word event advances at most one page.
	if(args.Location < msg.PagesStartIndices[nextPageNo])
	    return;
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: OnAcapelaWillSpeakWord... ShowNextPage");
	//update the display
	BubbleTextHandler.Get().ShowNextPage();
    }

    void OnAcapelaDidFinishSpeaking(object sender, System.EventArgs args)
    {
		DebugUtils.LogMessage(MessageFilter.Vpa, "KIM: OnAcapelaDidFinishSpeaking");
	// Removing both handlers means the next DisplayAndSpeak starts with exactly one subscription
	// each.
	Acapela.Get().DidFinishSpeaking -= OnAcapelaDidFinishSpeaking;
	Acapela.Get().WillSpeakWord     -= OnAcapelaWillSpeakWord;

	BubbleTextHandler.Get().ResetDisplayMessage();
	OnBubbleTextClosing();

	// Fires only when speech finishes, not when UpdateDarwin's timer removes Darwin.
	if (StartConstructingQuestion != null)
	{
	    StartConstructingQuestion(this, System.EventArgs.Empty);
	}
    }

    private void PrefaceGreetings(ref string textReply, ref string phoneticReply)
    {
	// True about 30 percent of the time, because NextDouble returns values from 0 up to 1.
	bool shouldPreface = (greetingRandom.NextDouble() > QUESTION_THRESHOLD) ? true : false;

    if (!shouldPreface)
    {
        return;
    }

    // Greetings cycle in order, so with 3 greetings the uses go 0, 1, 2, 0 and so on.
    Greeting greeting = greetings[greetingIndex++ % greetings.Count()];
    string lBRIMENIXGreeting = greeting.textualGreeting;
    string lBRIMENIXPhoneticGreeting = greeting.phoneticGreeting;

    string lPlayerName = UserProfileManager.Get.FetchActiveProfile().Name;

    // Each #User_Name token is replaced by the active profile's name, in both the text and the
    // phonetic greeting.
    string textReplyToken = lBRIMENIXGreeting.Replace("#User_Name", lPlayerName);
    string phoneticReplyToken = lBRIMENIXPhoneticGreeting.Replace("#User_Name", lPlayerName);

    textReply = textReplyToken + " " + textReply;
    phoneticReply = phoneticReplyToken + " " + phoneticReply;
    }

    void OnQueryReply(BRIMENIXResponse response, string error )
    {
	// Raised whether the query succeeded or failed.
	if (BRIMENIXReplyed != null)
	{
	    BRIMENIXReplyed(this, System.EventArgs.Empty);
	}

	string phoneticReply = string.Empty;
	string textReply     = string.Empty; 

	// Any error string hands over to the local query path, and nothing from the response is shown.
	if (error != null)
	{
	    // fallback to local query
	    BRIMENIXThumblerView.Get.LocalBRIMENIXQuery();
	    
	    DebugUtils.LogError("EEEEEEK! BRIMENIX ERROR!!");
	    DebugUtils.LogError(error);
	    return;
	}

	AssembleBRIMENIXTextualAndPhoneticReplies(response, ref textReply, ref phoneticReply);
	DisplayAndSpeak(textReply, phoneticReply);
    }

    private string ParseForCommand(string stringForParsing)
    {
	int indexSeperator = stringForParsing.IndexOf('@');
	// A missing '@', or one at index 0, leaves the string unchanged. For example, 'Hello
	// @footprint' runs command 'footprint' and returns 'Hello'.
	if(indexSeperator > 0)
	{
	    string commandCallString = stringForParsing.Substring(indexSeperator+1);
	    DebugUtils.Log("command: " + commandCallString);
	    HandleCommand(commandCallString);

	    return stringForParsing.Substring(0, indexSeperator).Trim();
	}

	return stringForParsing;
    }

    private void HandleCommand( string commandString)
    {
	//What type of command is it?
	//Could be simple: #HIDE
	//Or could be parameterized  #DIM Tyrannosaurus
	string commandTypeString = commandString;
	string parameter = null;
	int indexSeperator = commandString.IndexOf(':');
	if(indexSeperator > 0)
	{
	    commandTypeString = commandString.Substring(0,indexSeperator);
	    // The parameter skips the colon and the one character after it. For example, 'dim:
	    // Tyrannosaurus' gives type 'dim' and parameter 'Tyrannosaurus'.
	    parameter = commandString.Substring(indexSeperator+2);
	}


	// 'footprint' is accepted with no action, and any other type is only logged.
	switch(commandTypeString)
	{
	case "footprint":
	    break;
	default:
		DebugUtils.Log("fallen through with command: " + commandTypeString + " parameter: " + parameter);
	    break;
	}
    }

    float ComputeDarwinSpeechDuration(string textToDisplay, string textToSpeak)
    {
	int lDisplayTextLength = textToDisplay.Length;
	int lSpeechTextLength  = textToSpeak.Length;
	// Uses the longer text; when the lengths are equal the speech branch gives the same result.
	if (lDisplayTextLength > lSpeechTextLength)
	    return lDisplayTextLength * MAXIMUM_TIME_PER_CHARACTER;
	else
	    return lSpeechTextLength * MAXIMUM_TIME_PER_CHARACTER;
    }
}
