// The engine's part: the storybook in the front end's level (see FrontEndLevel.cs): the book prop (StorybookRoot) with
// its cover, its two pages and their arrows, "The End", the chapter tiles of the selection pages, the caption lines
// with their tumbler words, and the camera that looks at it; Darwin's speech bubble, for his tutorial here; and the
// input manager the pages register with. The book's back button closes it. Pictures are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class FrontEndLevel
{
	static void AddStorybook(GameObject root, GameObject menus)
	{
		InputManager input = Layout.Add<InputManager>(root, "InputManager");
		input.SwipeParameters = new SwipeParameters();
		GameLevel.AddBubble(root);
		StoryBookMenuHandler menu = menus.transform.FindChild("StoryBook").GetComponent<StoryBookMenuHandler>();
		Layout.OnClick(menu.BackButton.gameObject, menu.OnClickBackToTitle);

		// StorybookRoot hides the prop as it wakes; what is inside wakes when the book first opens.
		GameObject prop = Layout.AddChild(root, "StorybookProp");
		prop.AddComponent<StorybookRoot>();
		Box(prop, "PageCollider", new Vector3(0, 0, 1), new Vector3(10, 7, 0.1f));
		Animation cover = Layout.Add<Animation>(prop, "Cover");
		cover["cover_turn"].clip.length = 1.5f;
		Page(prop, "StorybookPages0", "pCube2");
		Page(prop, "StorybookPages1", "pCube1");

		GameObject book = Layout.AddChild(prop, "Pages");
		Animation turn = book.AddComponent<Animation>();
		turn["TurnPage 1"].clip.length = 1f;
		turn["TurnPage 2"].clip.length = 1f;
		StorybookPages pages = book.AddComponent<StorybookPages>();
		pages.Cover = cover.gameObject;
		pages.LeftArrow = Layout.OnClick(Layout.AddChild(prop, "LeftArrow"), pages.DecrementPage).gameObject;
		pages.RightArrow = Layout.OnClick(Layout.AddChild(prop, "RightArrow"), pages.IncrementPage).gameObject;
		pages.TheEnd = Layout.Add<UILabel>(prop, "TheEnd").gameObject;
		pages.TheEnd.GetComponent<UILabel>().text = "The End";
		pages.Tutorial = Layout.AddChild(prop, "Tutorial");
		pages.StorybookCutsceneCam = Layout.Add<Camera>(prop, "StorybookCutsceneCam").gameObject;
		pages.BlankPageTexture = new Texture2D(1024, 768) { name = "BlankPage" };

		GameObject selection = Layout.AddChild(prop, "ChapterSelection");
		selection.AddComponent<ChapterSelection>().Chapters = Enumerable.Range(0, StorybookPages.CHAPTERS_PER_PAGE).Select(i => Chapter(selection, i)).ToList();
		AddCaptions(prop);
	}

	// A page: its plain mesh, and its mesh with turned-up corners, whose second material shows the photo.
	static void Page(GameObject prop, string name, string mesh)
	{
		GameObject page = Layout.AddChild(prop, name);
		Layout.Add<MeshRenderer>(page, mesh).material = new Material(Shader.Find("Diffuse"));
		Layout.Add<MeshRenderer>(page, mesh + "Corners").materials = new[] { new Material(Shader.Find("Diffuse")), new Material(Shader.Find("Diffuse")) };
	}

	static Transform Box(GameObject parent, string name, Vector3 position, Vector3 size)
	{
		GameObject box = Layout.AddChild(parent, name);
		box.transform.localPosition = position;
		box.transform.localScale = size;
		box.AddComponent<BoxCollider>();
		return box.transform;
	}

	// A chapter tile: the book's title and cover, a sticker per kind of dinosaur (in DinoStickers.StickerType's
	// order), and a tap that opens the book.
	static StorybookChapter Chapter(GameObject selection, int i)
	{
		GameObject tile = Layout.AddChild(selection, "Chapter" + i);
		StorybookChapter chapter = tile.AddComponent<StorybookChapter>();
		Layout.OnClick(tile, chapter.LoadBook);
		chapter.LabelTitle = Layout.Add<UILabel>(tile, "Title");
		chapter.Texture = Layout.Add<UITexture>(tile, "Cover");
		chapter.Stickers = Layout.Add<DinoStickers>(tile, "Stickers");
		chapter.Stickers.StickerTextures = System.Enum.GetNames(typeof(DinoStickers.StickerType)).Select(name => Layout.Add<UISprite>(chapter.Stickers.gameObject, name).gameObject).ToList();
		return chapter;
	}

	// The caption under a photo: four lines on a background, each laying out its words and its tumblers, whose
	// options are clones of a label with a sticker behind it that a tap opens and picks.
	static void AddCaptions(GameObject prop)
	{
		GameObject captions = Layout.AddChild(prop, "Captions");
		StorybookCaptionManager manager = captions.AddComponent<StorybookCaptionManager>();
		manager.Background = Layout.AddChild(captions, "Background");
		manager.BackgroundSprite = manager.Background.AddComponent<UISprite>();
		manager.mLinesPositions = new List<Vector3>();
		GameObject prefabs = Layout.AddChild(captions, "Prefabs");
		prefabs.SetActive(false);
		GameObject option = Layout.AddChild(prefabs, "TumblerOption");
		option.AddComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
		option.AddComponent<BoxCollider>();
		option.AddComponent<Tumbler>();
		Layout.Add<UISprite>(option, "Sticker");
		manager.Lines = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject line = Layout.AddChild(captions, "Line" + i);
			line.transform.localPosition = new Vector3(0, 48 - 32 * i, 0);
			StorybookCaptionController controller = line.AddComponent<StorybookCaptionController>();
			controller.LineIndex = i;
			controller.CaptionPrefab = option;
			UILabel label = Layout.Add<UILabel>(line, "Caption");
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			label.fontSize = 24;
			return controller;
		}).ToList();
	}
}
