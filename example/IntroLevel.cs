// The engine's part: the intro level (CalletorLogo_Intro). The logo film is not written; the level holds the root
// that SceneManager finds by name and destroys when the intro's timer ends.
using UnityEngine;

public static class IntroLevel
{
	public static void Create()
	{
		new GameObject("IntroRoot");
	}
}
