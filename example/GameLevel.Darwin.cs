// The engine's part: Darwin's objects in the game level (see GameLevel.cs): the question builder (the KAI UI menu with
// its word columns) and the HUD button that opens it, and a place the storybook photographs; and the speech bubble
// both levels give him (AddBubble). Darwin himself is the front end's (FrontEndLevel.AddDarwin), which the game
// level's load keeps.
using System.Linq;
using UnityEngine;

public static partial class GameLevel
{
	// Columns enough for the longest question of the question lists.
	const int QuestionColumns = 5;

	static partial void AddDarwin(GameObject world, GameObject ui)
	{
		Transform menus = ui.transform.FindChild("Menus");
		GameObject button = menus.FindChild("ExplorationUI/DarwinButton").gameObject;
		// Its tutorial comes first and the question builder after, which stops the tutorial's talking timer
		// (ShowQuestionBuilder), so that the timer does not cut off the answers that follow.
		button.AddComponent<ShowKAIUIButton>();
		Layout.OnClick(button, () => MenuManager.Get.ShowMenuByType(MenuManager.MenuType.KAIUI));
		AddQuestionBuilder(menus.gameObject);
		// A place the storybook keeps: a dinosaur that walks up the hill is photographed there.
		GameObject hill = Box(world, "HillStorybookTrigger", StartOf(PlayerManager.DinosaurType.Spinosaurus) + new Vector3(0, 1, 2), new Vector3(2, 2, 2));
		hill.collider.isTrigger = true;
		hill.AddComponent<StorybookTrigger>();
		StorybookTextData caption = hill.AddComponent<StorybookTextData>();
		caption.TextIndex = "Climbed the big hill";
		caption.StorybookEvent = eStorybookEvent.eVisual;
		caption.StorybookItem = eInteractionType.eClimbed;
	}

	// The speech bubble: a window that scales in and out, with a label one line high, which is a page of text.
	public static BubbleTextHandler AddBubble(GameObject parent)
	{
		GameObject bubble = Layout.AddChild(parent, "DarwinBubble");
		bubble.AddComponent<TweenScale>();
		BubbleTextHandler handler = bubble.AddComponent<BubbleTextHandler>();
		handler.mLabel = Layout.Add<UILabel>(bubble, "Label");
		handler.mLabel.fontSize = 24;
		handler.mLabel.width = 480;
		handler.mLabel.height = 24;
		return handler;
	}

	// The question builder: word columns that spin on a vertical scroll, the Ask button with its arrow and throbber,
	// the leaves that grow when a question is complete, the exit button, and the two kinds of cell it fills the
	// columns with. The window that opens and closes by its animation comes last, so the columns have woken when it
	// first fills them.
	static void AddQuestionBuilder(GameObject menus)
	{
		GameObject kai = Layout.AddChild(menus, "KAIUI");
		kai.AddComponent<Menu>().CurrentMenuType = MenuManager.MenuType.KAIUI;
		GameObject blueprints = Layout.AddChild(kai, "CellBlueprints");
		blueprints.SetActive(false);
		BRIMENIXThumblerColumn[] columns = Enumerable.Range(0, QuestionColumns).Select(i =>
		{
			GameObject go = Layout.AddChild(kai, "Column");
			go.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
			BRIMENIXThumblerColumn column = go.AddComponent<BRIMENIXThumblerColumn>();
			column.ColumnIndex = i;
			column.CellRoot = Layout.AddChild(go, "Cells");
			column.CellRoot.AddComponent<UIWrapContent>();
			column.CellRoot.AddComponent<UICenterOnChild>();
			return column;
		}).ToArray();
		GameObject ask = Layout.AddChild(kai, "AskButton");
		Layout.Add<UISprite>(ask, "Icon");
		Layout.Add<UISprite>(ask, "Throbber");
		GameObject leaves = Layout.AddChild(kai, "Leaves");
		for (int i = 0; i < 3; i++)
		{
			TweenScale leaf = Layout.Add<TweenScale>(leaves, "Leaf" + i);
			leaf.from = Vector3.zero;
			leaf.to = Vector3.one;
		}
		GameObject exit = Layout.AddChild(kai, "ExitButton");

		GameObject window = Layout.AddChild(kai, "Window");
		window.AddComponent<Animation>().clip = new AnimationClip { name = "BRIMENIXWindow", length = 0.5f };
		BRIMENIXThumblerView view = window.AddComponent<BRIMENIXThumblerView>();
		view.WordOnlyCellBluePrint = Cell(blueprints, "WordCell", false);
		view.IconAndTextCellBluePrint = Cell(blueprints, "IconCell", true);
		view.ThumblerColumns = columns;
		view.AskQuestionButton = Layout.OnClick(ask, view.OnClickAskQuestionButton);
		view.LeavesRoot = leaves;
		Layout.OnClick(exit, view.OnClickExitThumbler);
	}

	static GameObject Cell(GameObject parent, string name, bool withIcon)
	{
		GameObject go = Layout.AddChild(parent, name);
		BRIMENIXThumblerCell cell = go.AddComponent<BRIMENIXThumblerCell>();
		cell.Label = Layout.Add<UILabel>(go, "Label");
		if (withIcon)
		{
			cell.Icon = Layout.Add<UISprite>(go, "Icon");
		}
		return go;
	}
}
