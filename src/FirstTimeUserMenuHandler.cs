/*
 * Menu that turns on the player-info group and keeps the dino-hatch group off when shown, and
 * turns both off when hidden, then defers to the base Menu.
 */
using UnityEngine;

public class FirstTimeUserMenuHandler : Menu
{
    public GameObject PlayerInfoComponetsRoot;
    public GameObject DinoHatchComponentsRoot;

    
    // Use this for initialization
    void Start () {
	
	}

    public override void Show()
    {
        PlayerInfoComponetsRoot.SetActive(true);
        DinoHatchComponentsRoot.SetActive(false);

        base.Show();
    }

    public override void Hide()
    {
        PlayerInfoComponetsRoot.SetActive(false);
        DinoHatchComponentsRoot.SetActive(false);

        base.Hide();
    }
}
