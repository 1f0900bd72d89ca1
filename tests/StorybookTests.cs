using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The storybook: the photos a day of play puts in the chapter's book, and the album the front end opens, its pages,
/// captions and housekeeping. Books made before a test are written as the game writes them.
/// </summary>
public class StorybookTests : EngineTest
{
	static string Index
	{
		get { return Path.Combine(StorybookManager.GetStorybooksFolderName(), "StorybookManagerData.xml"); }
	}

	static List<BaseStorybookEntry> Pages(string folder)
	{
		return Serialization.FromFile<Storybook>(Path.Combine(folder, "Storybook.xml")).StorybookEntryList;
	}

	static List<(int chapter, string name)> Folders()
	{
		return Serialization.FromFile<StorybookManager.StorybookManagerData>(Index).Folders.Select(f => (f.Chapter, f.Name)).ToList();
	}

	// A book saved by an earlier day of play: a photo per caption (n.jpg) and Storybook.xml, its dinosaur named Rex,
	// a girl, and the friend she met Pip.
	static string WriteBook(string name, PlayerManager.DinosaurType dinosaur, params string[] captions)
	{
		string folder = StorybookManager.GetStorybookFolder(name);
		Directory.CreateDirectory(folder);
		Storybook book = new Storybook(name, dinosaur);
		for (int i = 0; i < captions.Length; i++)
		{
			File.WriteAllBytes(Path.Combine(folder, i + ".jpg"), new Texture2D(64 + i, 48).EncodeToJPG(Storybook.SCREENSHOT_JPEG_QUALITY));
			StorybookEntryMetaData meta = new StorybookEntryMetaData(eStorybookEvent.eInteract, (eInteractionType)i) { Name = "Rex", Gender = eDinoGender.Female, Target = "Pip", Ratio = 0.75f };
			book.StorybookEntryList.Add(new BaseStorybookEntry(captions[i], meta, 64 + i, 48) { SnapShotIndex = i });
		}
		book.Save(folder);
		return name;
	}

	static void WriteIndex(params (int chapter, string name)[] books)
	{
		StorybookManager.StorybookManagerData data = new StorybookManager.StorybookManagerData();
		data.Folders.AddRange(books.Select(b => new StorybookManager.FolderInfo(b.chapter, b.name)));
		Directory.CreateDirectory(StorybookManager.GetStorybooksFolderName());
		Serialization.ToFile(data, Index);
	}

	// Boots, makes a profile of that age in the parents' corner with its first dinosaur hatched (the storybook needs
	// one), and presses the title screen's storybook button: the closed book opens on its cover.
	static void OpenStorybook(int age)
	{
		Boot();
		ProfileTests.Hatch(ProfileTests.AddProfile("Mia", age.ToString()), PlayerManager.DinosaurType.Cerasinops);
		Click(Menus + "TitleScreen/StoryBook");
		RunFrames(2);
	}

	// A tap on an arrow, a chapter tile or a tumbler word, then time for the page to turn.
	static void Tap(GameObject target)
	{
		target.SendMessage("OnClick");
		RunSeconds(1.5f);
	}

	static StorybookPages Book
	{
		get { return StorybookPages.Get(); }
	}

	// What the open pages show: the left and right photos.
	static Texture LeftPhoto
	{
		get { return GameObject.Find("StorybookPages0/pCube2Corners").renderer.materials[1].mainTexture; }
	}

	static Texture RightPhoto
	{
		get { return GameObject.Find("StorybookPages1/pCube1Corners").renderer.materials[1].mainTexture; }
	}

	static string[] Tiles()
	{
		return ChapterSelection.Get.Chapters.Where(c => c.gameObject.activeSelf).Select(c => c.LabelTitle.text).ToArray();
	}

	static string Caption()
	{
		return string.Join(" ", StorybookCaptionManager.Get().Lines.Where(l => l.gameObject.activeSelf).Select(l => l.GetComponentInChildren<UILabel>().text.Trim()));
	}

	// The labels of the caption's tumbler words, in the order they were made (each tumbler's options in turn).
	static Tumbler[] Tumblers()
	{
		return StorybookCaptionManager.Get().Lines.SelectMany(l => l.GetComponentsInChildren<Tumbler>()).ToArray();
	}

	[Fact]
	public void PhotosOfPlayGoIntoTheChaptersNewBookOnePerEventAndItemAndNoneBeforeTheBookExists()
	{
		List<Transform> none = new List<Transform>();
		StorybookEntryMetaData StartOfDay() => new StorybookEntryMetaData(eStorybookEvent.eVisual, eInteractionType.eNarrativeEvent);

		// In the front end there is no book yet: a photo asked for is not taken.
		Boot();
		StorybookManager.Get.TakeScreenShot("Woke up in the valley", 0f, none, StartOfDay(), true, true);
		RunFrames(10);
		Assert.Empty(Directory.GetDirectories(StorybookManager.GetStorybooksFolderName()));
		Engine.Reset();

		// The day's start makes the chapter's book, its folder and its place in the index.
		StartGame(PlayerManager.DinosaurType.Spinosaurus);
		StorybookManager books = StorybookManager.Get;
		string folder = StorybookManager.GetStorybookFolder(books.CurrentStorybook.Name);
		Assert.Equal(folder, books.mCurrentStorybookPath);
		Assert.Equal(new[] { (0, books.CurrentStorybook.Name) }, Folders());

		// The first photo is the day's start, as the camera's glide after the intro takes it (PathCameraToPosition.cs:239):
		// a JPEG of the photo camera's picture, the size of its render texture.
		books.TakeScreenShot(ChapterManager.Get().GetChapterStartCaption(), 0f, none, StartOfDay(), true, true);
		RunFrames(5);
		Texture2D photo = new Texture2D(2, 2);
		Assert.True(photo.LoadImage(File.ReadAllBytes(Path.Combine(folder, "0.jpg"))));
		BaseStorybookEntry start = Pages(folder)[0];
		Assert.Equal(("Woke up in the valley", books.StorybookCamera.targetTexture.width, books.StorybookCamera.targetTexture.height), (start.Caption, photo.width, photo.height));
		Assert.Equal((photo.width, photo.height), (start.SnapWidth, start.SnapHeight));

		// Walking up the hill ahead, the dinosaur is photographed as it gets there.
		Drive(20);
		RunFrames(10);
		Assert.Contains(Pages(folder), p => p.Caption == "Climbed the big hill");

		// Talking to Darwin is photographed the first time only.
		DarwinTests.OpenQuestionBuilder();
		DarwinTests.Ask("Who", "is", "Darwin?");
		DarwinTests.Ask("Who", "is", "Darwin?");
		List<BaseStorybookEntry> pages = Pages(folder);
		Assert.Single(pages, p => p.Caption == "Climbed the big hill");
		Assert.Single(pages, p => p.Caption == "Talked to Darwin");
		Assert.Equal(Enumerable.Range(0, pages.Count).Select(i => i + ".jpg").Append("Storybook.xml"), Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheStorybookListsTheBooksNewestFirstAndABooksPagesTurnWithTheirPhotosToTheEnd()
	{
		string[] names = Enumerable.Range(0, 7).Select(i => WriteBook("2024010" + (i + 1) + "120000", PlayerManager.DinosaurType.Cerasinops, "Woke up in the valley", "Talked to Darwin", "Had a happy first day")).ToArray();
		WriteIndex(names.Select((name, i) => (i % 2, name)).ToArray());
		OpenStorybook(6);
		Assert.Equal(MenuManager.MenuType.StoryBook, MenuManager.Get.ActiveMenuType);
		Assert.Equal(0, Book.mCurrentPage);
		Assert.False(Book.LeftArrow.activeSelf);

		// The chapters' pages: six tiles a page, the newest book first, titled by its chapter.
		Tap(Book.RightArrow);
		Assert.Equal(new[] { "First Day", "The River", "First Day", "The River", "First Day", "The River" }, Tiles());
		Tap(Book.RightArrow);
		Assert.Equal(new[] { "First Day" }, Tiles());
		Assert.False(Book.RightArrow.activeSelf);
		Tap(Book.LeftArrow);
		Assert.Equal(6, Tiles().Length);

		// The newest book opens on its first photo; Darwin shows how the book works the first time only.
		Tap(ChapterSelection.Get.Chapters[0].gameObject);
		Assert.False(Book.ChapterSelectionMode);
		Assert.Equal((1, 64, 48), (Book.mCurrentPage, LeftPhoto.width, LeftPhoto.height));
		Assert.Equal("Rex woke up!", Caption());
		Assert.Equal(BRIMENIXInteractionManager.Get().tutorialPoints["Storybook"], BubbleTextHandler.Get().MessageOnDisplay.Text);
		Assert.True(Serialization.FromFile<Storybook>(Path.Combine(StorybookManager.GetStorybookFolder(names[6]), "Storybook.xml")).SawTutorial);

		// Each turn shows the next photo beside the last one; the last page says "The End".
		Tap(Book.RightArrow);
		Assert.Equal((64, 65), (LeftPhoto.width, RightPhoto.width));
		Assert.Equal("Rex talked to Darwin.", Caption());
		Assert.False(Book.TheEnd.activeSelf);
		Tap(Book.RightArrow);
		Assert.Equal((65, 66), (LeftPhoto.width, RightPhoto.width));
		Assert.True(Book.TheEnd.activeSelf);
		Tap(Book.LeftArrow);
		Assert.Equal((2, 65), (Book.mCurrentPage, RightPhoto.width));
		Assert.False(Book.TheEnd.activeSelf);

		// Going on from the end returns to the chapters; opened again, the book needs no tutorial.
		Tap(Book.RightArrow);
		Tap(Book.RightArrow);
		Assert.True(Book.ChapterSelectionMode);
		Assert.Equal(6, Tiles().Length);
		RunSeconds(10);
		Tap(ChapterSelection.Get.Chapters[0].gameObject);
		Assert.Null(BubbleTextHandler.Get().MessageOnDisplay);

		// The back button closes the book onto the title screen.
		Tap(GameObject.Find("StoryBook/Back"));
		RunSeconds(1);
		Assert.Equal(MenuManager.MenuType.TitleScreen, MenuManager.Get.ActiveMenuType);
		Assert.Null(GameObject.Find("StorybookProp"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CaptionsFillTheDinosaursNameFriendAndPronounsAndATumblerWordsChoiceIsKeptWithTheBook()
	{
		WriteIndex((0, WriteBook("20240101120000", PlayerManager.DinosaurType.Stegosaurus, "Had a sleepy first day", "Found my friend", "Talked to Darwin")));
		// Read first by a five-year-old, whose captions have no tumbler words there: each line saved no choice.
		List<List<List<int>>> read = Enumerable.Range(0, 3).Select(page => new List<List<int>> { new List<int>() }).ToList();
		Serialization.ToFile(read, Path.Combine(StorybookManager.GetStorybookFolder("20240101120000"), "TumblerIndicies.xml"));
		OpenStorybook(7);
		Tap(Book.RightArrow);
		Tap(ChapterSelection.Get.Chapters[0].gameObject);
		Assert.Equal("Rex was still hungry, but she will try again tomorrow.", Caption());
		Tap(Book.RightArrow);
		Assert.Equal("Rex found Pip and they played all day.", Caption());

		// A tumbler word shows its first option; a tap opens all of them, and a tap on one picks it.
		Tap(Book.RightArrow);
		Tumbler[] options = Tumblers();
		Assert.Equal(new[] { "plants.", "", "" }, options.Select(t => t.GetComponent<UILabel>().text.Trim()));
		Tap(options[0].gameObject);
		Assert.Equal(new[] { "plants.", "fossils.", "the river." }, options.Select(t => t.GetComponent<UILabel>().text.Trim()));
		Tap(options[2].gameObject);
		Assert.Equal(new[] { "", "", "the river." }, options.Select(t => t.GetComponent<UILabel>().text.Trim()));
		Assert.Equal(new[] { false, false, true }, options.Select(t => t.collider.enabled));

		// The choice is saved with the book as it is put away, and shown when it is opened again.
		Tap(Book.RightArrow);
		Assert.True(File.Exists(Path.Combine(StorybookManager.GetStorybookFolder("20240101120000"), "TumblerIndicies.xml")));
		Tap(ChapterSelection.Get.Chapters[0].gameObject);
		Tap(Book.RightArrow);
		Tap(Book.RightArrow);
		Assert.Equal(new[] { "", "", "the river." }, Tumblers().Select(t => t.GetComponent<UILabel>().text.Trim()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BooksMissingTheirFolderOrFirstPhotosAreDroppedAtStartAndANewBookOfAChapterReplacesTheOld()
	{
		string kept = WriteBook("20240101120000", PlayerManager.DinosaurType.Cerasinops, "Woke up in the valley", "Had a happy first day");
		string unfinished = WriteBook("20240102120000", PlayerManager.DinosaurType.Cerasinops, "Set off for the river");
		WriteIndex((0, kept), (1, unfinished), (1, "20240103120000"));
		Boot();
		Assert.Equal(new[] { (0, kept) }, Folders());
		Assert.True(Directory.Exists(StorybookManager.GetStorybookFolder(kept)));
		Assert.False(Directory.Exists(StorybookManager.GetStorybookFolder(unfinished)));
		Engine.Reset();

		StartGame();
		string made = StorybookManager.Get.CurrentStorybook.Name;
		Assert.Equal(new[] { (0, made) }, Folders());
		Assert.False(Directory.Exists(StorybookManager.GetStorybookFolder(kept)));
		Assert.Equal(new[] { StorybookManager.GetStorybookFolder(made) }, Directory.GetDirectories(StorybookManager.GetStorybooksFolderName()));
	}
}
