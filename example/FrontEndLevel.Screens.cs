// The engine's part: the collections and awards screens and the notification queue, as the front end's level holds
// them (see FrontEndLevel.cs). Each list item is a clone of a prefab kept under the given inactive holder; each
// screen's back button leaves it.
using System.Linq;
using UnityEngine;

public static partial class FrontEndLevel
{
	/// <summary>
	/// Builds the collectable item template first and then the screen, so the handler can be given
	/// the finished template and a table to lay its clones out in. The handler is returned.
	/// </summary>
	public static CollectionsScreenMenuHandler AddCollections(GameObject menus, GameObject prefabs)
	{
		GameObject item = Layout.AddChild(prefabs, "CollectableItem");
		item.AddComponent<UIStretch>();
		CollectableDragItem drag = item.AddComponent<CollectableDragItem>();
		drag.Titile = Layout.Add<UILabel>(item, "Title");
		drag.Description = Layout.Add<UILabel>(item, "Description");
		// Two worn backgrounds, here as plain objects; the award item's are sprites, so each
		// list's field type decides what is added.
		drag.BGWorns = new[] { Layout.AddChild(item, "Worn0"), Layout.AddChild(item, "Worn1") };
		drag.Tick = Layout.AddChild(item, "Tick");
		drag.BoneFrame = Layout.AddChild(item, "BoneFrame");
		drag.Hide = Layout.AddChild(item, "Hide");
		drag.Icon = Layout.Add<UITexture>(item, "Icon");
		drag.NewIcon = Layout.AddChild(item, "New");

		GameObject screen = Layout.AddChild(menus, "Collections");
		CollectionsScreenMenuHandler handler = screen.AddComponent<CollectionsScreenMenuHandler>();
		handler.BackButton = Layout.Add<TweenPosition>(screen, "Back");
		Layout.OnClick(handler.BackButton.gameObject, handler.GoBack);
		// The template is handed over only after all its labels and children are attached, so
		// every clone carries them.
		handler.FossilePickUpObject = item;
		// The table sits at ScrollView/Table, two levels under the screen, and not directly on it.
		handler.Table = Layout.Add<UITable>(Layout.AddChild(screen, "ScrollView"), "Table");
		return handler;
	}

	/// <summary>
	/// Mirrors AddCollections for achievements: the item template goes under the prefab holder, and
	/// the screen's handler gets it along with its own table.
	/// </summary>
	public static AwardsScreenMenuHandler AddAwards(GameObject menus, GameObject prefabs)
	{
		GameObject item = Layout.AddChild(prefabs, "AchievementItem");
		item.AddComponent<UIStretch>();
		AchievementViewItem view = item.AddComponent<AchievementViewItem>();
		view.AchievementTitleLabel = Layout.Add<UILabel>(item, "Title");
		view.AchievementDescriptionLabel = Layout.Add<UILabel>(item, "Description");
		view.IconGameObject = Layout.AddChild(item, "Icon");
		view.BGWorns = new[] { Layout.Add<UISprite>(item, "Worn0"), Layout.Add<UISprite>(item, "Worn1") };
		view.Background = Layout.AddChild(item, "Background");
		view.Border = Layout.AddChild(item, "Border");
		view.NewIcon = Layout.AddChild(item, "New");

		GameObject screen = Layout.AddChild(menus, "Awards");
		AwardsScreenMenuHandler handler = screen.AddComponent<AwardsScreenMenuHandler>();
		handler.BackButton = Layout.Add<TweenPosition>(screen, "Back");
		Layout.OnClick(handler.BackButton.gameObject, handler.OnClickBack);
		handler.PrefabOfAchivement = item;
		handler.ItemsTable = Layout.Add<UITable>(Layout.AddChild(screen, "ScrollView"), "Table");
		return handler;
	}

	// A view per kind of notice; each fades in and out by its TweenAlpha and hides itself when it wakes.
	public static NotificationMessageQueue AddNotifications(GameObject parent, GameObject prefabs)
	{
		GameObject holder = Layout.AddChild(parent, "Notifications");
		NotificationMessageQueue queue = holder.AddComponent<NotificationMessageQueue>();
		// The particle effect is placed under the inactive prefab holder, so it stays asleep where
		// it sits.
		queue.AwardsParticalEffect = Layout.AddChild(prefabs, "AwardsParticles");
		// The order of these names decides which view goes to which queue field below. For
		// example, Area is index 0 and Bowling is index 5, so inserting a name shifts every later
		// assignment.
		NotificationMessageView[] views = new[] { "Area", "Achievement", "Collectable", "Information", "Chapter", "Bowling" }.Select(name =>
		{
			GameObject notice = Layout.AddChild(holder, name);
			// Each notice's fade starts from fully transparent.
			notice.AddComponent<TweenAlpha>().from = 0f;
			notice.AddComponent<UISprite>();
			NotificationMessageView view = notice.AddComponent<NotificationMessageView>();
			view.Heading = Layout.Add<UILabel>(notice, "Heading");
			view.SubHeading = Layout.Add<UILabel>(notice, "SubHeading");
			// An empty array rather than null, so the view has no leaf tweens to play.
			view.Leaves = new TweenScale[0];
			view.IconTween = Layout.Add<TweenScale>(notice, "Icon");
			return view;
		}).ToArray();
		queue.AreaNotification = views[0];
		queue.AchivementNotification = views[1];
		queue.CollectableNotification = views[2];
		queue.InformationNotification = views[3];
		queue.ChapterNotification = views[4];
		queue.BowlingNotification = views[5];
		return queue;
	}
}
