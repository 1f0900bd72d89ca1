using System;
using UnityEngine;

public class MessageBox : CalletorBehaviour
{
    private static MessageBox mInstance;

    public BoxCollider BackGroundCollider;
    public Vector2 OriginalResolution = new Vector2(1024f,768f);
    public GameObject OkButton;
    public UILabel MessageTextLabel;
    public GameObject BackgroundImage;
    public GameObject BackgroundImageWithOk;
    public UISprite ForgroundSprite;

    private bool mDismissOnClick;

    private UISprite mBackgroundImageSprite, mBackgroundImageWithOkSprite;

    public delegate void ClosePopupHandler(object sender, EventArgs e);

    public static event ClosePopupHandler ClosedPopup;

    public enum Anchor
    {
        Center,
        Left,
        Right
    }

    //SHow accepts optional parameters to set message box latger and in a specific place.
    //Default shows it in the center, of 700x250.
    public static void Show(string label, bool dismissOnClick = false, bool showOk = false, Vector3 position = new Vector3(), Anchor anchor = Anchor.Center, int width = 700, int height = 250)
    {
        mInstance.ShowPopup(label, dismissOnClick, showOk, position, width, height, anchor);
    }

    public static void ShowNotBlocking(string label, Vector3 position = new Vector3(), Anchor anchor = Anchor.Center, int width = 700 , int height = 250)
    {
        mInstance.ShowPopupNotBlocking( label, position, width, height, anchor);
    }

    public static void Hide()
    {
        mInstance.HidePopup();
    }

    public static bool IsVisible()
    {
        return mInstance.gameObject.activeSelf;
    }

    private void Awake()
    {
        // The static methods need this instance, so calling them before any Awake throws.
        mInstance = this;
        mBackgroundImageSprite = BackgroundImage.GetComponent<UISprite>();
        mBackgroundImageWithOkSprite = BackgroundImageWithOk.GetComponent<UISprite>();
    }

    private void Start()
    {
        OkButton.SetActive(false);
        gameObject.SetActive(false);
    }

    // Labels have a specific size, in width/height. it tells Unity to just split text by spaces in those coordinates.
    // But Labels also have a scale/multiplier to it. So a 700x250 label with a multiplier of 0.7, will split in 1000x
    // 357 dimensions. In order for the label to split by, the W/H we pass also has to be multiplied.
    // Instead, we can just pass the maxLineCount property with the values to get what we want. Gah!.
    private void SetLabel(string label, int width, int height)
    {
        MessageTextLabel.text = label;
        MessageTextLabel.width = width - 100;
        MessageTextLabel.maxLineCount = height / (int)MessageTextLabel.transform.localScale.y;
        MessageTextLabel.SetDirty();
    }

    private void ShowPopup(string label, bool dismissOnClick, bool showOk, Vector3 position, int width, int height, Anchor anchor)
    {
        ShowOkBtn(showOk);
        SetSize(width, height);
        float currentResolution = (float)Screen.width / (float)Screen.height;
        float originalResolution = OriginalResolution.x / OriginalResolution.y;
        // Scales the half-width of the original layout by how much wider the screen is. A 16:9
        // screen gives 1.778 / 1.333, about 1.33, so 512 becomes about 683.
        float resolutionProportion = currentResolution / originalResolution;
        if (anchor == Anchor.Left)
        {
                // At a 4:3 screen the factor is 1, so a width of 700 gives x - 512 + 350, i.e. x -
                // 162. position.x is then an offset from the left edge. width / 2 is integer
                // division.
                position.x = position.x - resolutionProportion * OriginalResolution.x / 2 + width / 2;
        }
        else if (anchor == Anchor.Right)
        {
                // Mirrored: position.x is the distance from the right edge. At 4:3 with width 700
                // this gives 162 - x.
                position.x = resolutionProportion * OriginalResolution.x / 2 - position.x - width / 2;
        }
        transform.localPosition = position;
        // The enabled collider catches clicks, blocking input behind the box. The non-blocking
        // variant disables it.
        BackGroundCollider.enabled = true;
        mDismissOnClick = dismissOnClick;
        gameObject.SetActive(true);
        SetLabel(label, width, height);
    }

    private void ShowPopupNotBlocking(string label, Vector3 position, int width, int height, Anchor anchor)
    {
        ShowOkBtn(false);
        SetSize(width, height);
        float currentResolution = (float)Screen.width / (float)Screen.height;
        float originalResolution = OriginalResolution.x / OriginalResolution.y;
        float resolutionProportion = currentResolution / originalResolution;
        if (anchor == Anchor.Left)
        {
                position.x = position.x - resolutionProportion * OriginalResolution.x / 2 + width / 2;
        }
        else if (anchor == Anchor.Right)
        {
                position.x = resolutionProportion * OriginalResolution.x / 2 - position.x - width / 2;
        }
        SetPosition(position);
        mDismissOnClick = false;
        gameObject.SetActive(true);
        BackGroundCollider.enabled = false;
        SetLabel(label, width, height);
    }

    private void ShowOkBtn(bool show)
    {
        OkButton.SetActive(show);
        BackgroundImage.SetActive(!show);
        BackgroundImageWithOk.SetActive(show);
    }

    // Labels have a specific size, in width/height. it tells Unity to just split text by spaces in those coordinates.
    // But Labels also have a scale/multiplier to it. So a 700x250 label with a multiplier of 0.7, will split in 1000x
    // 357 dimensions. In order for the label to split by, the W/H we pass also has to be multiplied.
    // Instead, we can just pass the maxLineCount property with the values to get what we want. Gah!.
    private void SetSize(int width, int height)
    {
        ForgroundSprite.width = width;
        mBackgroundImageWithOkSprite.width = mBackgroundImageSprite.width = width + 20;
        // The background with OK is 60 taller to make room for the button.
        mBackgroundImageWithOkSprite.height = height + 60;
        mBackgroundImageSprite.height = height;
        MessageTextLabel.width = width - 100;
        // localScale.y is truncated to int, so it must be at least 1. With a height of 250 and a
        // scale of 25, this allows 10 lines.
        MessageTextLabel.maxLineCount = height / (int)MessageTextLabel.transform.localScale.y;
        MessageTextLabel.SetDirty();
    }

    private void SetPosition(Vector3 position)
    {
        transform.localPosition = position;
    }

    private void HidePopup()
    {
        // Hiding through Hide() never raises ClosedPopup.
        gameObject.SetActive(false);
    }

    private void OnClosedPopup()
    {
        if (ClosedPopup != null)
        {
            ClosedPopup(this, new EventArgs());
        }
    }

    public void OnClickOk()
    {
        OnClickBackground();
    }

    public void OnClickBackground()
    {
        DebugUtils.Log("MessageBox On Click");
        // The OK button goes through here too, so it closes nothing unless dismissOnClick was set.
        if (mDismissOnClick)
        {
            // Hide before notifying, so listeners see IsVisible() as false and can show a new
            // message without it being closed.
            HidePopup();
            OnClosedPopup();
        }
    }
}
