using UnityEngine;

/// <summary>
/// Controls the buttons of the Dinosaugr action wheel.
/// </summary>
public class DinoActionButton : CalletorBehaviour
{
    private UISprite mButtonSprite;

    private bool mIsPressed;

    public PlayerManager.ActionType CurrentActionType;

    /// <summary>
    /// Awake this instance
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        mButtonSprite = GetComponent<UISprite>();
        // A UISprite must be on the same object as this button.
        DebugUtils.AssertMessage(mButtonSprite != null, "DinoActionButton.Awake - mButtonSprite is null");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {

    }

    /// <summary>
    /// Shows red while pressed and white otherwise, and it reads only mIsPressed.
    /// </summary>
    private void ChangeBackgroundButtonColoronPress()
    {
        if (mIsPressed)
        {
            mButtonSprite.color = Color.red;
        }
        else
        {
            mButtonSprite.color = Color.white;
        }
    }
}
