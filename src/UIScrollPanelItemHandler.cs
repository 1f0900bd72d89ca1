/*
 * Base class for scroll panel items: shows selection through background alpha and shows or hides
 * the sprite and label together.
 */
using UnityEngine;

public class UIScrollPanelItemHandler : CalletorBehaviour
{
    #region Monobehaviour Methods
    protected override void Awake()
    {
        base.Awake();
    }

    public void Select(bool enabled)
    {
        if (enabled)
        {
            // Selected items are fully opaque; others fade to _fadeInAlphaValue, 0.5.
            _background.alpha = 1f;
        }
        else
        {
            _background.alpha = _fadeInAlphaValue;
        }
    }

    protected void SetLabel(string text)
    {
        _label.text = text;
    }

    protected void SetSprite(string spriteName)
    {
        _sprite.spriteName = spriteName;
    }

    protected void SetSpriteEnable(bool enabled)
    {
        _sprite.gameObject.SetActive(enabled);
        _label.gameObject.SetActive(enabled);
    }
    #endregion

    /// <summary>
    /// Nothing in this class assigns these fields; they must be set before Select or the Set
    /// methods run.
    /// </summary>
    protected UISprite _sprite;
    protected UILabel _label;
    protected UISprite _background;
    protected readonly float _fadeInAlphaValue = 0.5f;
}
