/*
 * A menu that replays the back-button slide-in on each Show and closes the storybook unless its
 * pages are quitting.
 */
using UnityEngine;

public class StoryBookMenuHandler : Menu 
{

	public TweenPosition BackButton;
	
		public override void Show()
		{
			// Resetting first makes each Show replay the slide from its start.
			BackButton.ResetToBeginning();
			base.Show();
			BackButton.PlayForward();
		}
	
	

    /// <summary>
    /// Hide this menu
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    public void OnClickBackToTitle()
    {
        if (StorybookPages.Get().IsQuitting)
        {
            return;
        }
        
        StorybookManager.Get.CloseStoryBook();
    }

}
