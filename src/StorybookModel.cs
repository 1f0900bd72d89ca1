/*
 * Data model for storybooks: metadata and entry types, plus Storybook, which keeps a list of
 * lightweight entries and writes each snapshot as a numbered JPEG beside a Storybook.xml file.
 * StorybookEntry holds or lazily loads the pixel data. Only BaseStorybookEntry records, with
 * caption, metadata, size and image index, go into the saved list. IllustratedStorybook keeps full
 * entries alongside those records in a second list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


using UnityEngine;

using Object = UnityEngine.Object;

public class MetaDataCounter
{
	/// <summary>
	/// Pairs a metadata record with an integer count.
	/// </summary>
	public 	StorybookEntryMetaData 	Key;
	public 	int 					Value;
}

[Serializable]
public class StorybookEntryMetaData
{
	public eStorybookEvent StorybookEvent;
	public eInteractionType StorybookItem;
	public float ImageTime;
	public float Ratio;
	
	public string		Name;
	public eDinoGender	Gender;
	public string		Target; // Speaker, Listener, Target etc
	
	
	public StorybookEntryMetaData () { }
	
	public StorybookEntryMetaData(eStorybookEvent eEvent, eInteractionType eType)
	{
		StorybookEvent 	= eEvent;
		StorybookItem 	= eType;
	}
}

[Serializable]
public class BaseStorybookEntry
{
	public string 					Caption;
	public StorybookEntryMetaData 	Metadata;

	public int 						SnapWidth;
	public int						SnapHeight;
	/// <summary>
	/// Set by Storybook.AddEntry to the number of the JPEG written for this page.
	/// </summary>
	public int						SnapShotIndex;
	
	public BaseStorybookEntry() {}
	
	public BaseStorybookEntry(string xCaption, StorybookEntryMetaData xMeta, int Width, int Height)
	{
		Metadata 	= xMeta;
		Caption  	= xCaption;
		SnapWidth 	= Width;
		SnapHeight 	= Height;
	}
}

public class SerializableStorybookEntry : BaseStorybookEntry
{
	public byte[] SnapData;
}

public class StorybookEntry : BaseStorybookEntry
{
	Texture2D	mSnapShot;
	string 		mPath;

	public Texture2D SnapShot
	{ 
		get
		{
			// Lazy load: with a path, the file bytes are decoded into a texture and LoadImage
			// resizes it to the image; with no path, a blank 1024 by 768 texture is made.
			if(mSnapShot == null)
			{ 
				if (string.IsNullOrEmpty(mPath))
				{
					mSnapShot = new Texture2D(1024, 768);
				}
				else
				{
					byte[] bytes = System.IO.File.ReadAllBytes(mPath);
					mSnapShot = new Texture2D(this.SnapWidth, this.SnapHeight);
					mSnapShot.LoadImage(bytes);
				}
			}
			
			mSnapShot.name = "SnapShot";
			return mSnapShot;
		}
		set
		{
			mSnapShot = value;
		}
	}

	bool mDoNotDestroyTexture;
	public StorybookEntry(){}

	public StorybookEntry(Texture2D xTexture, string xCaption, StorybookEntryMetaData xMeta, bool doNotDestroyTexture = false) : base (xCaption, xMeta, xTexture.width, xTexture.height)
	{
		mSnapShot = xTexture;
		mDoNotDestroyTexture = doNotDestroyTexture;
	}

	public StorybookEntry (string path, int width, int height, string xCaption, StorybookEntryMetaData xMeta) : base (xCaption, xMeta, width, height)
	{
		mPath = path;
	}

	public void DestroyTexture()
	{
		// Textures flagged at construction as not to be destroyed are left alive for the caller.
		if(!mDoNotDestroyTexture)
		{
			Object.Destroy(mSnapShot);
			mSnapShot = null;
		}
	}
}

[Serializable]
public class Storybook
{
	public string 						Name;
	public bool							SawTutorial;
	public List<BaseStorybookEntry> 	StorybookEntryList = new List<BaseStorybookEntry>();
	public PlayerManager.DinosaurType 	DinosaurType = PlayerManager.DinosaurType.Cerasinops;
	
	public static int	SCREENSHOT_JPEG_QUALITY = 85;
	
	public Storybook() {}
	
	public Storybook(string xName, PlayerManager.DinosaurType dinosaurType)
	{
		Name = xName;
		DinosaurType = dinosaurType;
	}

	public IEnumerator AddEntry(StorybookEntry xSBEntry, string xPath)
	{
		yield return null;
		BaseStorybookEntry xEntry = new BaseStorybookEntry( xSBEntry.Caption, xSBEntry.Metadata, xSBEntry.SnapShot.width, xSBEntry.SnapShot.height);
		
		int iImageIndex = 0;
		// The index is the page count before adding, so the first page is saved as 0.jpg and the
		// next as 1.jpg, matching its list position.
		iImageIndex = StorybookEntryList.Count;
		DebugUtils.Log("Saving " + iImageIndex + ".jpg");
		
		xEntry.SnapShotIndex = iImageIndex; 
		
		string newPath = Path.Combine(xPath, iImageIndex + ".jpg");
		
		// Reading SnapShot here loads or creates the texture if it is absent; quality is 85 out of
		// 100.
		byte[] bytes = xSBEntry.SnapShot.EncodeToJPG(SCREENSHOT_JPEG_QUALITY);		
		
		File.WriteAllBytes(newPath, bytes);
		
		DebugUtils.Log("Adding Element");
		StorybookEntryList.Add(xEntry);
		
		// The whole book's XML is rewritten after each page is added.
		Save(xPath);
		
		// The snapshot is destroyed once saved unless flagged to be kept; reading SnapShot after
		// it is destroyed gives a new blank texture.
		xSBEntry.DestroyTexture();
		
		StorybookManager.Get.UpdateInstanceCounter();
	} 
	
	public void Save(string xPath)
	{
		DebugUtils.Log("Saving " + Path.Combine(xPath, "Storybook.xml"));
		
		Serialization.ToFile(this, Path.Combine(xPath, "Storybook.xml"),false);
	}
	
	public BaseStorybookEntry GetLastPage()
	{
		// Returns null for an empty book.
		if(StorybookEntryList.Count > 0)
		{
			return StorybookEntryList[StorybookEntryList.Count - 1];
		}
		return null;
	}

	public int GetNumPages()
	{
		return StorybookEntryList.Count;
	}
}
//______________________________________________________________________________________________________________________
[Serializable]
public class IllustratedStorybook : Storybook
{	
	public List<StorybookEntry> IllustratedStorybookEntryList = new List<StorybookEntry>();
	
	public IllustratedStorybook() {}
	
	public IllustratedStorybook(string name)
	{
		Name = name;
	}
	
	public void AddEntry(StorybookEntry xSBEntry)
	{
		IllustratedStorybookEntryList.Add(xSBEntry);
		// Built from the stored width and height rather than SnapShot, so adding does not load or
		// create a texture.
		BaseStorybookEntry xEntry = new BaseStorybookEntry( xSBEntry.Caption, xSBEntry.Metadata, xSBEntry.SnapWidth, xSBEntry.SnapHeight);
		
		StorybookEntryList.Add(xEntry);
	}

	public void InsertEntry(StorybookEntry xSBEntry)
	{
		// Both lists get the new page first, so they stay in step.
		IllustratedStorybookEntryList.Insert(0,xSBEntry);
		BaseStorybookEntry xEntry = new BaseStorybookEntry( xSBEntry.Caption, xSBEntry.Metadata, xSBEntry.SnapWidth, xSBEntry.SnapHeight);
		
		StorybookEntryList.Insert(0, xEntry);
	}
}
