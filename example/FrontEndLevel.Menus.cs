// The engine's part: the front end's menus beside the title screen and the parents' corner (see FrontEndLevel.cs).
using System;
using System.Linq;
using UnityEngine;

public static partial class FrontEndLevel
{
	// Nothing in the game opens it; the menu type is the one its name gives.
	static void AddFirstTimeUser(GameObject menus)
	{
		GameObject first = Layout.AddChild(menus, "FirstTimeUser");
		FirstTimeUserMenuHandler handler = first.AddComponent<FirstTimeUserMenuHandler>();
		handler.CurrentMenuType = MenuManager.MenuType.FirstTimeIntro;
		handler.PlayerInfoComponetsRoot = Layout.AddChild(first, "PlayerInfo");
		handler.DinoHatchComponentsRoot = Layout.AddChild(first, "DinoHatch");
	}

	// The child's settings: its back button, and the sound options, whose toggle and slider call their handlers when
	// they change.
	static void AddSettingsScreen(GameObject menus)
	{
		GameObject screen = Layout.AddChild(menus, "SettingsScreen");
		SettingsScreenMenuHandler handler = screen.AddComponent<SettingsScreenMenuHandler>();
		handler.BackButton = Layout.Add<TweenPosition>(screen, "Back");
		Layout.OnClick(handler.BackButton.gameObject, handler.OnClickBack);
		GameObject sound = Layout.AddChild(screen, "SoundOptions");
		SoundOptions options = sound.AddComponent<SoundOptions>();
		options.MusicToggle = Layout.Control<UIToggle>(sound, "Music");
		options.MusicToggle.value = true;
		EventDelegate.Add(options.MusicToggle.onChange, options.UIMusicState);
		options.SFXSlider = Layout.Control<UISlider>(sound, "Volume");
		EventDelegate.Add(options.SFXSlider.onChange, options.UISetVolume);
	}

	// The dinosaur chooser: a card per kind of dinosaur on a horizontal carousel that centres one of them (a card
	// dragged starts the carousel moving), with Back, and Select and Play, which play the centred dinosaur (Select is
	// enabled only for a hatched one). A card's Rename opens the naming popup; its newly-hatched banner is off until
	// the card shows a new hatchling.
	static void AddDinoSelect(GameObject menus)
	{
		GameObject select = Layout.AddChild(menus, "DinoSelect");
		DinoSelectScreenMenuHandler handler = select.AddComponent<DinoSelectScreenMenuHandler>();
		handler.CurrentMenuType = MenuManager.MenuType.DinoSelect;
		handler.BackButtonTween = Layout.Add<TweenPosition>(select, "Back");
		Layout.OnClick(handler.BackButtonTween.gameObject, handler.ButtonBack);
		handler.SelectButton = Layout.OnClick(Layout.AddChild(select, "Select"), handler.HandleClickPlay);
		Layout.OnClick(Layout.AddChild(select, "Play"), handler.TempSelectDino);
		handler.LeafsRoot = Layout.AddChild(select, "Leafs");
		GameObject grid = Layout.AddChild(Layout.Add<UIScrollView>(select, "ScrollView").gameObject, "Grid");
		handler.CenterHandler = grid.AddComponent<UICenterOnChild>();
		grid.AddComponent<UIWrapContent>();
		handler.DraggableDinos = Enum.GetValues(typeof(PlayerManager.DinosaurType)).Cast<PlayerManager.DinosaurType>()
			.Where(type => type != PlayerManager.DinosaurType.None).Select(type =>
		{
			GameObject card = Layout.AddChild(grid, "DinoUi_" + type);
			card.AddComponent<BoxCollider>();
			DinoSelectScreenDraggableDino dino = card.AddComponent<DinoSelectScreenDraggableDino>();
			dino.TypeOfDinosaur = type;
			dino.LabelTypeOfDinosaur = Layout.Add<UILabel>(card, "Type");
			dino.NameOfDino = Layout.Add<UILabel>(card, "Name");
			dino.BabyDino = Layout.Add<Animator>(card, "Baby").gameObject;
			dino.Egg = Layout.AddChild(card, "Egg");
			dino.RenameButton = Layout.AddChild(card, "Rename");
			Layout.OnClick(dino.RenameButton, dino.OnClickChangeName);
			dino.TopLeaves = new TweenScale[0];
			dino.NewlyHatchedDinoBanner = Layout.AddChild(card, "NewlyHatched");
			dino.NewlyHatchedDinoBanner.SetActive(false);
			dino.SpecialBanner = Layout.AddChild(card, "Special");
			return dino;
		}).ToList();
	}

	// The storybook's menu: only its back button here; the book itself is the storybook's own objects.
	static void AddStoryBook(GameObject menus)
	{
		GameObject book = Layout.AddChild(menus, "StoryBook");
		StoryBookMenuHandler handler = book.AddComponent<StoryBookMenuHandler>();
		handler.CurrentMenuType = MenuManager.MenuType.StoryBook;
		handler.BackButton = Layout.Add<TweenPosition>(book, "Back");
	}
}
