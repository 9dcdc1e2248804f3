/*
 * These tests drive the heads-up display through GameTest's simulated game. Each test starts a
 * game, then presses HUD buttons, calls controllers or taps cells, and uses Run to advance time so
 * animations and deferred updates finish before it asserts. The asserts check labels, active
 * objects, animator states and audio volumes. Private members such as "_coinLabel" or
 * "_controller" are read by name through Field, so renaming one of those fields breaks these tests
 * even if they still compile.
 */
using System;
using System.Linq;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.Rewards;
using Belsavel.Social;
using Belsavel.UI;
using PlatformGames;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Belsavel.Tests
{
    /// <summary>The HUD, its buttons and featured buttons, the settings dialog and the game's audio.</summary>
    public class HUDTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor runs before each one.
        /// Resetting SoomlaProfile and PlatformGameServices keeps an available account, a signed-in
        /// player and the recorded Asked requests from carrying over between tests.
        /// </summary>
        public HUDTests()
        {
            SoomlaProfile.Reset();
            PlatformGameServices.Reset();
        }

        /// <summary>
        /// These are the AudioController's sources in component order. Index 0 is music and index 1
        /// is effects: with effects disabled the volumes read {1, 0}, and after both settings
        /// toggles are turned off they read {0, 0}.
        /// </summary>
        private static AudioSource[] Audio
        {
            get { return Find<AudioController>().GetComponents<AudioSource>(); }
        }

        /// <summary>
        /// Only layer 0 of the HUD's animator is checked, and only its current state, so callers
        /// run at least one frame after a show or hide before asking.
        /// </summary>
        private static bool HudIn(string state)
        {
            return Find<HUDView>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        /// <summary>
        /// Start values are 500 cash, 20 gems and 10 of the extra currency at level 1. Spending 30
        /// cash gives 500 - 30 = 470. The 30 experience moves the player to level 2 with the bar at
        /// 0.25, and the level-up brings one new item, which the badge shows as "1".
        /// </summary>
        [Fact]
        public void HudShowsWalletLevelAndNewItemsAndFollowsSpendingAndRewards()
        {
            StartGame(2.5f);
            HUDView hud = Find<HUDView>();
            // The badge is the label's parent object, and that parent's activeSelf is what
            // toggles, not the label's.
            GameObject newItemsBadge = Field<FontController>(hud, "_newItemLabel").transform.parent.gameObject;
            string[] labels = { "_coinLabel", "_gemLabel", "_extraCurrency1", "_levelLabel", "_expLabel", "_socialLabel" };
            Assert.Equal(new[] { "500", "20", "10", "1", "0", "0/50" }, labels.Select(l => Text(hud, l)));
            Assert.False(newItemsBadge.activeSelf);

            CurrencyManager.Instance.SpendCurrency(30, CurrencyManager.CurrencyType.CASH);
            new ExperienceReward(30).Apply();
            // One short Run lets the HUD pick up the new wallet and experience values before the
            // labels are read.
            Run(0.1f);

            Assert.Equal(new[] { "470", "20", "10", "2", "30", "0/50" }, labels.Select(l => Text(hud, l)));
            Assert.Equal(0.25f, Field<Slider>(hud, "_expProgressBar").value);
            Assert.True(newItemsBadge.activeSelf);
            Assert.Equal("1", Text(hud, "_newItemLabel"));
            Assert.True(hud.gameObject.activeSelf);
        }

        [Fact]
        public void HudButtonsOpenTheirScreens()
        {
            StartGame(2.5f);
            HUDView hud = Find<HUDView>();
            // The helper presses a button, lets a frame pass, and checks that at least one object
            // of the expected view type exists, failing with the type's name. It then hides every
            // ReusableView except the HUD, so each press starts from an empty screen.
            Action<Action, Type> opens = (press, view) =>
            {
                press();
                Run(0.1f);
                Assert.True(Object.FindObjectsOfType(view).Length > 0, view.Name);
                foreach (ReusableView shown in Object.FindObjectsOfType<ReusableView>().Where(v => v.GetComponent<HUDView>() == null))
                {
                    shown.Hide();
                }
                Run(0.1f);
            };

            // The coin button is checked by hand because it must also switch the currency shop to
            // its coin page. The gem button below opens the same CurrencyShopView.
            hud.OnCoinButtonPressed();
            Assert.True(Field<GameObject>(Find<CurrencyShopView>(), "_coinShopView").activeSelf);
            Find<CurrencyShopView>().GetComponent<Dialog>().Hide();
            opens(hud.OnGemButtonPressed, typeof(CurrencyShopView));
            opens(hud.OnShopButtonPressed, typeof(ShopView));
            opens(hud.OnQuestButtonPressed, typeof(QuestView));
            // No Facebook account is connected after the constructor's reset, so both the message
            // center and the neighbor buttons lead to FBLoginView instead of their own screens.
            opens(hud.OnMessageCenterButtonPressed, typeof(FBLoginView));
            opens(hud.OnNeighborButtonPressed, typeof(FBLoginView));
            opens(hud.OnSettingsButtonPressed, typeof(SettingsView));
            Assert.Empty(Errors);
        }

        [Fact]
        public void HudHidesWhileADialogHoldsItAndClosesItsSlidersThen()
        {
            TutorialTests.PlayerWithSoupOnACounter("\"TUTORIAL:1\"");
            StartGame(2.5f);
            Transform hud = Find<HUDView>().transform;
            // Opening a dialog moves the HUD to the last sibling so it draws above its siblings.
            // Closing the dialog must put it back at this recorded index.
            int place = hud.GetSiblingIndex();
            Find<HUDView>().OnSettingsButtonPressed();
            Run(0.1f);
            Assert.True(HudIn("Hidden"));
            Assert.Equal(hud.parent.childCount - 1, hud.GetSiblingIndex());
            Assert.NotEqual(place, hud.GetSiblingIndex());
            Find<SettingsView>().OnClosePressed();
            Run(0.1f);
            Assert.True(HudIn("Idle"));
            Assert.Equal(place, hud.GetSiblingIndex());
            // Cooking a soup at cell 200 creates a CraftingProgressView parented under the HUD's
            // view manager. When the HUD hides, that slider is deactivated with it.
            Tap(CellOf(200));
            CookingView cooking = Find<CookingView>();
            Click(Field<Button>(cooking.GetComponentsInChildren<CookingRowView>().First(r => Text(r, "_nameLabel") == "Tomato Soup"), "_button"));
            Click(Field<Button>(cooking, "_cookButton"));
            CraftingProgressView slider = Find<CraftingProgressView>();
            Assert.Same(Field<ViewManager>(Find<HUDView>(), "_hudViewMananger").transform, slider.transform.parent);
            Assert.True(HudIn("Idle"));

            Find<HUDView>().OnSettingsButtonPressed();
            Run(0.1f);
            Assert.True(HudIn("Hidden"));
            Assert.False(slider.gameObject.activeSelf);

            Find<SettingsView>().OnClosePressed();
            Run(0.1f);
            Assert.True(HudIn("Idle"));
            // The static Hide and Unhide drive the same animator states as a dialog does, but no
            // dialog is opened.
            HUDViewController.Hide();
            Run(0.1f);
            Assert.True(HudIn("Hidden"));
            HUDViewController.Unhide();
            Run(0.1f);
            Assert.True(HudIn("Idle"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void QuestArrowPlaysOnceForANewQuest()
        {
            // A start time of only 0.1 s is used so the new-quest arrow is still visible when it
            // is first checked.
            StartGame(0.1f);
            HUDView hud = Find<HUDView>();
            GameObject newArrow = Field<GameObject>(hud, "_questNewArrow");
            Assert.True(newArrow.activeSelf);

            // After 1.5 s the arrow has finished its single run, and the model's flag is cleared
            // so it does not play again.
            Run(1.5f);
            Assert.False(newArrow.activeSelf);
            Assert.False(QuestUIManager.Instance.QuestArrowModel.ShouldShowArrow);
        }

        /// <summary>
        /// This test descriptor counts how often its action runs. It orders descriptors by
        /// TimeRemaining in ascending order, so a descriptor with 60 sorts ahead of one with 600.
        /// </summary>
        private class FeaturedButton : IFeaturedButtonDescriptor
        {
            public int Pressed;

            public string ButtonImageName { get; set; }

            public long TimeRemaining { get; set; }

            public void ButtonAction()
            {
                Pressed++;
            }

            public int CompareTo(IFeaturedButtonDescriptor other)
            {
                return TimeRemaining.CompareTo(other.TimeRemaining);
            }
        }

        [Fact]
        public void HudShowsTheFeaturedButtonFirstInOrderAndRunsItsAction()
        {
            StartGame(2.5f);
            HUDView hud = Find<HUDView>();
            FeaturedButtonManager featured = Field<HUDViewController>(hud, "_controller").FeaturedButtons;
            GameObject button = Field<GameObject>(hud, "_limitedTimeButton");
            FeaturedButton later = new FeaturedButton { ButtonImageName = "event_later.png", TimeRemaining = 600 };
            FeaturedButton sooner = new FeaturedButton { ButtonImageName = "event_sooner.png", TimeRemaining = 60 };
            Assert.False(button.activeSelf);

            // The later descriptor is added first, so the asserts show that sorting by CompareTo
            // picks the one shown, not insertion order.
            featured.Add(later);
            featured.Add(sooner);
            hud.Refresh();
            hud.OnLimitedTimeButtonPressed();

            Assert.True(button.activeSelf && Field<GameObject>(hud, "_limitedTimerContainer").activeSelf);
            // The sprite is looked up by its image name without the ".png" extension. Only the
            // first descriptor's action runs, which gives the counts {1, 0}.
            Assert.Equal("event_sooner", button.GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { 1, 0 }, new[] { sooner.Pressed, later.Pressed });
            // Once the soonest descriptor is removed, Refresh falls back to the next one in order.
            featured.Remove(sooner);
            hud.Refresh();
            Assert.Equal("event_later", button.GetComponent<Image>().sprite.name);
            Assert.Empty(Errors);
        }

        [Fact]
        public void SettingsSaveTheTogglesConnectFacebookAndSignInForAchievements()
        {
            StartGame(2.5f);
            Find<HUDView>().OnSettingsButtonPressed();
            SettingsView settings = Find<SettingsView>();
            Assert.Equal("Version 1.0", Text(settings, "_versionLabel"));
            Assert.Equal("Player id: player-0001", Text(settings, "_supportIdLabel"));

            settings.musicToggle.isOn = false;
            settings.OnMusicPressed();
            settings.sfxToggle.isOn = false;
            settings.OnSFXPressed();
            settings.allLocalNotificationToggle.isOn = false;
            settings.OnNotificationPressed();
            Assert.Equal(new[] { 0f, 0f }, Audio.Select(a => a.volume));
            Assert.True(UserInfo.Instance.AllLocalNotificationEnabled);

            // With no available account the connect attempt fails and shows FBLoginFailureView.
            // With an account it shows the full name and offers "Log out".
            settings.OnFBConnectPressed();
            Assert.NotNull(Find<FBLoginFailureView>());
            Find<FBLoginFailureView>().GetComponent<Dialog>().Hide();
            SoomlaProfile.AvailableAccount = new UserProfile { ProfileId = "fb-1", FirstName = "Pat", LastName = "Cook" };
            settings.OnFBConnectPressed();
            Assert.Equal(new[] { "Pat Cook", "Log out" }, new[] { Text(settings, "_fbUserName"), Text(settings, "_fbConnectButtonText") });
            PlatformGameServices.Asked.Clear();
            // The first call has no player and only asks to authenticate. After a player becomes
            // available, the next call authenticates. The third call is already signed in, so it
            // shows the achievements UI directly.
            settings.OnOpenAchievements();
            PlatformGameServices.AvailablePlayer = "player";
            settings.OnOpenAchievements();
            settings.OnOpenAchievements();
            Assert.Equal(new[] { "Authenticate", "Authenticate", "ShowAchievementsUI" }, PlatformGameServices.Asked);
            settings.OnClosePressed();
            Run(0.1f);

            Assert.False(UserInfo.Instance.MusicSoundEnabled || UserInfo.Instance.EffectsSoundEnabled || UserInfo.Instance.AllLocalNotificationEnabled);
            // After the Facebook connect, the HUD shows the message center button with a count of
            // 2.
            Assert.True(Field<GameObject>(Find<HUDView>(), "_messageCenterButton").activeSelf);
            Assert.Equal("2", Text(Find<HUDView>(), "_messageCenterNotificationText"));
            Find<HUDView>().OnSettingsButtonPressed();
            settings = Find<SettingsView>();
            Assert.False(settings.musicToggle.isOn || settings.sfxToggle.isOn || settings.allLocalNotificationToggle.isOn);
            // Pressing connect while connected logs out and restores the connect prompt and the
            // "Connect" label.
            settings.OnFBConnectPressed();
            Assert.Equal(new[] { AppSharedStrings.FBConnectInfoString, "Connect" }, new[] { Text(settings, "_fbUserName"), Text(settings, "_fbConnectButtonText") });
            Assert.False(FacebookHelper.Instance.IsConnected);
            settings.OnClosePressed();
        }

        [Fact]
        public void TapsAndButtonsPlayTheirSoundsAtTheSavedVolume()
        {
            // The setting is saved before StartGame so the game loads with effects muted. Clips
            // are still assigned and played, just at volume 0.
            UserInfo.Instance.EffectsSoundEnabled = false;
            StartGame(2.5f);
            AudioSource effects = Audio[1];
            Assert.Equal(new[] { 1f, 0f }, Audio.Select(a => a.volume));

            // Tapping the order board cell plays the pantry effect and opens the board, which is
            // hidden before the grocer steps.
            Tap(CellOf(650));
            Assert.Equal("sfx_pantry", effects.clip.name);
            Assert.True(effects.isPlaying);
            Find<OrderBoardView>().GetComponent<Dialog>().Hide();

            Tap(CellOf(610));
            Click(Field<Button>(Find<GrocerElementView>(), "_upgradeButton"));
            GrocerUpgradeView upgrade = Find<GrocerUpgradeView>();
            upgrade.OnBuyAllTapped();
            Click(Field<GameObject>(upgrade, "_upgradeNowButtonView").GetComponent<Button>());
            Assert.Equal("sfx_fruit_upgrade", effects.clip.name);
        }
    }
}
