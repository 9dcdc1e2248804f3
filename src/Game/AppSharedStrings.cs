/// <summary>
/// The game's fixed English texts; {n} marks a string.Format argument.
/// </summary>
public static class AppSharedStrings
{
    #region Cooking and mastery
    /// <summary>
    /// As const, these texts are copied into calling assemblies at compile time, so changing one
    /// needs those assemblies rebuilt.
    /// </summary>
    public const string CookButtonDefaultString = "Cook";
    public const string FailMessageTitle = "Oops!";
    public const string FailMessageBodyNotEnoughCounters = "There is no free counter for this dish. Place a counter or clear one first.";
    public const string FailMessageBodySourceNotFoundForIngredients = "Nothing in your restaurant supplies this ingredient yet.";
    /// <summary>
    /// string.Format fills {0} and {1} in order; both arguments must be passed, or Format throws.
    /// </summary>
    public const string FailMessageBodyRepairGrocerForIngredients = "Open {0} to get {1}.";
    public const string CostValueGenericFreeString = "Free";
    public const string MasteryRewardItemBronzePrefix = "Bronze";
    public const string MasteryRewardItemSilverPrefix = "Silver";
    public const string MasteryRewardItemGoldPrefix = "Gold";
    public const string MasteryRewardCashString = "Coins";
    public const string MasteryRewardExpString = "XP";
    public const string MasteryRewardGeneralString = "Reward";
    /// <summary>
    /// Joins two parts with a space; for example, formatting with "Silver" and "Coins" gives
    /// "Silver Coins".
    /// </summary>
    public const string MasteryRewardItemString = "{0} {1}";
    public const string MasteryRewardServingString = "+{0} servings";
    /// <summary>
    /// The sign and percent are in the text, so the argument is a bare number: 10 gives "-10% cook
    /// time".
    /// </summary>
    public const string MasteryRewardCookTimeString = "-{0}% cook time";
    /// <summary>
    /// These three formats hold only the amount: 3 gives "x3", "+3" and "-3%".
    /// </summary>
    public const string MasteryRewardAmountItemFormat = "x{0}";
    public const string MasteryRewardAmountServingFormat = "+{0}";
    public const string MasteryRewardAmountCookTimeFormat = "-{0}%";
    public const string MasteryRewardCookTimeDisplayText = "Faster cooking";
    #endregion

    #region Currency and shop
    public const string CurrencyPurchaseFavorAmountConfirmation = "You got {0} gems!";
    public const string CurrencyPurchaseCurrencyAmountConfirmation = "You got {0} coins!";
    public const string GemStore = "The gem store";
    /// <summary>
    /// {0} takes the item's name and {1} the level; "Grill" and 5 give "Grill unlocks at level 5."
    /// </summary>
    public const string ItemLockedMessageFormat = "{0} unlocks at level {1}.";
    public const string ItemLockedLevelString = "Level {0}";
    public const string ItemLockedMaxLevelString = "Max";
    /// <summary>
    /// Takes a name and a level in the same order as ItemLockedMessageFormat; ItemMaxMessageFormat
    /// below drops the level sentence and takes only {0}.
    /// </summary>
    public const string ItemLimitMessageFormat = "You have as many {0} as you may have. Reach level {1} to place more.";
    public const string ItemMaxMessageFormat = "You have as many {0} as you may have.";
    public const string UpsellCoinsTitle = "Need more coins?";
    /// <summary>
    /// Passing 250 gives "You need 250 more coins."
    /// </summary>
    public const string UpsellCoinsBody = "You need {0} more coins.";
    #endregion

    #region Grocer, customer, order board, quests
    public const string GrocerUpgradeInfoString = "+{0} stock";
    public const string OpeningBuilding = "Opening {0}";
    public const string CustomerTipStringFormat = "+{0}";
    /// <summary>
    /// {0} is inserted as given, so a time must already be formatted as text when passed.
    /// </summary>
    public const string OrderboardDeleteConfirmationMessage = "A new order arrives in {0}.";
    public const string QuestLastChanceConfirmHeader = "Give up the reward?";
    public const string QuestLastChanceRewardShopItem = "It will be in the shop.";
    public const string QuestLastChanceRewardOtherItem = "It will be gone.";
    public const string QuestLastChanceRewardRecipe = "You will not learn {0}.";
    #endregion

    #region Settings and social
    public const string AppVersionFormat = "Version {0}";
    /// <summary>
    /// Takes one argument, shown after the label.
    /// </summary>
    public const string MobId = "Player id: {0}";
    public const string FBLogoutButtonString = "Log out";
    public const string FBConnectButtonString = "Connect";
    public const string FBConnectInfoString = "Connect to play with friends.";
    public const string SocialButtonGifts = "Gifts";
    public const string SocialButtonRequests = "Requests";
    public const string SocialReceivedGifts = "You received {0} gifts!";
    public const string SocialSentGifts = "You sent {0} gifts!";
    public const string FBMaxQuickServe = "You have all the social points you may hold.";
    public const string FailMessageBodySocialNoSelections = "Choose someone first.";
    #endregion
}
