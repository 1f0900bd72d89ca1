using UnityEngine;

// super simple network-less scrolling console for mobiles
public class NetworkMessageView : CalletorBehaviour
{
	/// <summary>
	/// The label is refreshed at most four times a second, and the cursor blinks at that same rate.
	/// </summary>
	private const float TIME_STEP = 0.25f;  

	private static NetworkMessageView mInstance = null; // singleton instance

	public UILabel  DebugLabel; // text control

	private float mTimer = 0;
	// keeping this for nostalgia's sake, displays a scrolling blinking cursor in the console
	private bool mIsCurserActive = false;


	// request our console
	public static NetworkMessageView Get
	{
		get
		{
			return mInstance;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		mInstance = this;

		// Starts hidden; Toggle turns it on. Awake has already stored the singleton, so Get works
		// while the view is inactive.
		gameObject.SetActive(false);
	}

	void Start ()
	{
		mTimer = 0;
	}

	void Update()
	{
		mTimer += Time.deltaTime;

		if (mTimer >= TIME_STEP)
		{
			string s = DebugUtils.LogText;

			mTimer = 0;

			
			if (mIsCurserActive)
			{
				// The underscore is appended on every other refresh, which makes the cursor blink.
				s += "_";
			} 

			mIsCurserActive = !mIsCurserActive;
            
			DebugLabel.text = s;
		}
	}

	public void Toggle()
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}
} // class NetworkMessageView
