/*
 * Base for menu screens: showing and hiding toggle the GameObject's active state, and
 * CurrentMenuType identifies the menu.
 */
using UnityEngine;

public class Menu : CalletorBehaviour
{
    public MenuManager.MenuType CurrentMenuType;

    protected override void Awake()
    {
        base.Awake();
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
