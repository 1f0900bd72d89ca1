/// <summary>
/// Lists the analytic event kinds, grouped by name prefix: main menu, gameplay, tale, storybook,
/// treasure, parent corner, player, interaction and behaviour. The values are implicit, counting up
/// from zero in declaration order. Inserting or reordering a member therefore renumbers every later
/// one, which shifts any value that has been stored or sent as an integer.
/// </summary>
public enum eAnalyticEventType
{
    LevelLoaded,
	IAP_Restored,
	IAP_PurchasedSuccessfully,
    GAMEPLAY_MENU_HomeButton,
    GAMEPLAY_MENU_BerryBlaster,
    GAMEPLAY_MENU_CuddleCorner,
    GAMEPLAY_MENU_TreasureTrove,
    GAMEPLAY_MENU_Darwin,
    GAMEPLAY_MENU_Map,
    /// <summary>
    /// The TALE_ entries match eTaleType's members, with Ended_Home added.
    /// </summary>
    TALE_Started,
    TALE_Ended_Timeout,
    TALE_Ended_Sucessfully,
    TALE_AppKilled,
    TALE_Ended_Home,
    MAIN_MENU_Play,
    MAIN_MENU_Storybook,
    MAIN_MENU_TreasureTrove,
    MAIN_MENU_ParentsCorner,
    PLAY_MENU_Play,
    PLAY_MENU_Back,
    BERRY_BLASTER_Colour,
    BERRY_BLASTER_Decal,
    BERRY_BLASTER_DecalSizeModified,
    GAMEPLAY_HatchedDino,
    GAMEPLAY_PinTriggered,
    GAMEPLAY_FoodMeat,
    GAMEPLAY_FoodHerb,
    GAMEPLAY_Tale_Complete_Popup,
    LOCATION_Zone,
    LOCATION_Heatmap,
    TREASURE_Berries,
    TREASURE_Fossils,
    TREASURE_Minerals,
    TREASURE_WorldCollectables,
    PARENT_CORNER_GameTime,
    PARENT_CORNER_EmailAddress,
    PARENT_CORNER_EmailAddressNotification,
    PARENT_CORNER_Share,
    PARENT_CORNER_AccountsCreated,
    PARENT_CORNER_PinLockActivated,
    PLAYER_AgeSetting,
    STORYBOOK_OpenedFirstPage,
    STORYBOOK_LastPage,
    STORYBOOK_NumberOfPages,
    STORYBOOK_Progress,
    STORYBOOK_Customisation,
    DARWIN_Questions,
    DARWIN_ClosedDarwin,
    INTERACT_NumberOfInterationsInZone,
    INTERACT_StartedInZone,
    INTERACT_RiveRide,
    INTERACT_RaceGame,
    INTERACT_BugFollow,
    INTERACT_BugFriend,
    INTERACT_BoulderBowling,
    INTERACT_MusicalBoneyard,
    BEHAVIOR_Nurture_Sleep,
    BEHAVIOR_Nurture_Hungry,
    BEHAVIOR_Nurture_Thirsty,
    BEHAVIOR_Nurture_Lonely,
    BEHAVIOR_Nurture_Footprints,
    BEHAVIOR_NurtureSleepForcedDayEnd,
    FREEMIUM_PurchasedMessage
}

/// <summary>
/// Holds one placeholder member, so LogTimedEvent and EndTimedEvent can receive only that value.
/// </summary>
public enum eAnalyticTimedEventType
{
    ReplaceMe
}
