/*
 * Captures one storybook snapshot. TakeSnap stores the caption, metadata and save path and
 * activates this camera. On the camera's next post-render, its target texture is copied into a
 * Texture2D and handed to the current storybook, after which the object deactivates itself.
 * Further TakeSnap calls are ignored while a shot is pending.
 */
using UnityEngine;
public class StorybookCamera : CalletorBehaviour 
{
	private	bool					mTakeShot;
	private bool					mUseDepthOfField;
	private StorybookEntryMetaData 	mData;
	private string					mCaption;
	private string					mCurrentStoryPath;
	
	public 	Vector3		LookAtOffset 		= new Vector3(5f, -1.2f, -3f);
	public	Vector3		PostLookAtOffset 	= new Vector3(2.5f, 0.5f, 0f);

	public float factor = 1f;

	// Use this for initialization
	void 	Start () 
	{
		
	}
	
	// Update is called once per frame
	void 	Update () 
	{
	}
	
	public void OnPostRender()
	{
		// Create a new texture 
		Camera cam = GetComponent<Camera>();
		// The camera must render into a RenderTexture, and its size sets the snapshot size.
		RenderTexture renderTexture = cam.targetTexture;
		Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
		texture.name = "OnPostRender";
		RenderTexture preRT = RenderTexture.active;
		
		RenderTexture.active = renderTexture;
				
		if (mData.StorybookItem == eInteractionType.eDarwin)
		{
			// For these two items a dedicated scene camera renders into the same texture,
			// replacing this camera's image before vignetting.
			Camera rCam = GameObject.Find("RenderingCamera").GetComponent<Camera>();
			rCam.targetTexture = renderTexture;
			rCam.Render();
			rCam.targetTexture = null;		
		}
		else if(mData.StorybookItem == eInteractionType.eScaryCave)
		{
			Camera rCam = GameObject.Find("ScaryCaveCamera").GetComponent<Camera>();
			rCam.targetTexture = renderTexture;
			rCam.Render();
			rCam.targetTexture = null;		
		}
		
		GetComponent<Vignetting>().OnRenderImage(renderTexture, renderTexture);
		
		// Read the pixels
		texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
		
		// Finish off by applying the texture
		texture.Apply();

		DebugUtils.Log("Texture width = " + renderTexture.width + " height = " + renderTexture.height);
		// Height over width, so a 1024 by 768 capture stores 0.75.
		float fRatio = ((float)renderTexture.height / (float)renderTexture.width);
		
		RenderTexture.active = preRT;

		mData.ImageTime = Time.time;
		mData.Ratio = fRatio;
		
		StorybookEntry mTempEntry = new StorybookEntry(texture, mCaption, mData);
		
		// The coroutine runs on the manager because this object is deactivated next, which would
		// stop a coroutine started here.
		StorybookManager.Get.StartCoroutine(StorybookManager.Get.CurrentStorybook.AddEntry(mTempEntry, mCurrentStoryPath));

		gameObject.SetActive(false);
		
		StorybookManager.Get.TakingSnapShot = false;
		mTakeShot = false;
	}
	
	public void TakeSnap(string xCaption, StorybookEntryMetaData xData, string xCurrentStoryPath, bool useDepthOfField)
	{
		if(!mTakeShot)
		{
			mTakeShot = true;
			mData = xData;
			mCaption = xCaption;
			mCurrentStoryPath = xCurrentStoryPath;
			mUseDepthOfField = useDepthOfField;
			
			gameObject.SetActive(true);
		}
	}

}
