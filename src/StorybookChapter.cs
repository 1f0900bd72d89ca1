/*
 * Drives one chapter entry in chapter selection. Configure stores the folder index and fills the
 * title, cover texture and dinosaur sticker from chapter data and that folder's Storybook.xml.
 * LoadBook releases the current storybook, hides the selection and loads this one.
 */
using System.IO;
using UnityEngine;

public class StorybookChapter : MonoBehaviour 
{
	public UILabel			LabelTitle;
	public	UITexture		Texture;
	public  DinoStickers	Stickers;
	
	private int mIndex;
	
	public void LoadBook()
	{
		StorybookPages.Get().ReleaseStorybook();
		ChapterSelection.Get.Show(false);
		StorybookPages.Get().LoadStorybook(mIndex);
	}
	
	public void Configure(int index)
	{
		mIndex = index;
		StorybookManager.FolderInfo folder = StorybookManager.Get.Storybooks.Folders[index];
		int chap = folder.Chapter;
		string chapName = BRIMENIXInteractionManager.Get().chapters[chap].shortTitle;
		LabelTitle.text = chapName;

		string folderName = Path.Combine(StorybookManager.GetStorybooksFolderName(), folder.Name);
		folderName = Path.Combine(folderName, "Storybook.xml");
		
		// The chapter number is padded to three digits, so chapter 7 loads
		// "Textures/Chapters/Chapter007".
		string resourcePath = "Textures/Chapters/Chapter" + chap.ToString("D3");
		Texture2D tex = Resources.Load<Texture2D>(resourcePath);
		Texture.mainTexture = tex;

		Storybook xBook = Serialization.FromFile<Storybook>(folderName);
		Stickers.ShowSticker(xBook.DinosaurType);
	}
}
