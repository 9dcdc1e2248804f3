/*
 * Covers the Facebook link and the inbox through the Soomla profile and GameServerStandIn, whose
 * accounts, contacts, gifts and requests the tests set up beforehand. Setting
 * SoomlaProfile.AvailableAccount before a connect press lets sign-in succeed, and without it the
 * connect fails. StartConnected signs in from the settings and closes the first-connection
 * message, so the tests that use it begin already linked. The inbox then steps through requests,
 * gifts and invites with one execute button whose label names the current section.
 */
using System.Linq;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Social;
using Belsavel.UI;
using GameServer;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    public class SocialTests : GameTest
    {
        /// <summary>
        /// This is the profile the tests sign in as; its id, fb-1, is the one the server is
        /// expected to link.
        /// </summary>
        private static readonly UserProfile Pat = new UserProfile { ProfileId = "fb-1", FirstName = "Pat", LastName = "Cook" };

        private static bool Shown(string prefab)
        {
            // Dialogs are matched by their instantiated name, which is the prefab name followed by
            // (Clone), as Unity names the copies it makes.
            return Object.FindObjectsOfType<Dialog>().Any(d => d.name == prefab + "(Clone)");
        }

        private static string MessageBody()
        {
            return Field<FontController>(Find<MessageView>(), "_bodyLabel").text;
        }

        private static string ExecuteLabel()
        {
            return Field<FontController>(Find<SocialView>(), "_executeButtonLabel").text;
        }

        /// <summary>Starts signed in to Facebook (the reward dialog of the first connection taken away).</summary>
        private void StartConnected()
        {
            SoomlaProfile.AvailableAccount = Pat;
            StartGame(2.5f);
            Find<HUDView>().OnSettingsButtonPressed();
            Find<SettingsView>().OnFBConnectPressed();
            Find<SettingsView>().OnClosePressed();
            Click(Field<Button>(Find<MessageView>(), "_closeButton"));
        }

        private static void OpenInbox()
        {
            Find<HUDView>().OnMessageCenterButtonPressed();
            Run(0.1f);
        }

        [Fact]
        public void ReachingLevelThreeAsksToConnectToFacebook()
        {
            StartGame(2.5f);
            // 56 experience plus the soup's reward reaches level 3, where the Facebook prompt
            // opens after the level-up dialog closes.
            UserInfo.Instance.Experience = 56;
            LevelTests.CookAndCollectSoup();
            Click(Field<Button>(Find<LevelUpView>(), "_closeButton"));

            Assert.Equal(3, UserInfo.Instance.Level);
            Assert.NotNull(Find<FBLoginView>());
        }

        [Fact]
        public void NoFacebookPromptPastLevelThreeOrWhenConnected()
        {
            StartGame(2.5f);
            // 118 experience plus the soup lands at level 4, past the prompt's level, so no prompt
            // opens; then, once linked, setting level 3 directly still shows none.
            UserInfo.Instance.Experience = 118;
            LevelTests.CookAndCollectSoup();
            Click(Field<Button>(Find<LevelUpView>(), "_closeButton"));
            Assert.Equal(4, UserInfo.Instance.Level);
            Assert.Null(Find<FBLoginView>());

            SoomlaProfile.AvailableAccount = Pat;
            FacebookHelper.Instance.Login(null, null);
            UserLevelManager.SetLevel(3);
            Run(0.5f);
            Assert.Null(Find<FBLoginView>());
        }

        [Fact]
        public void ConnectingInTheSettingsGivesTheLoginRewardOnce()
        {
            SoomlaProfile.AvailableAccount = Pat;
            StartGame(2.5f);
            Find<HUDView>().OnSettingsButtonPressed();
            Find<SettingsView>().OnFBConnectPressed();
            Run(0.1f);

            Assert.Equal("fb-1", GameServerStandIn.Instance.LinkedFacebookId);
            // The first link shows a 10-gem reward, and pressing primary raises the gems from 20
            // to 30.
            Assert.Equal("Thanks for connecting: here are 10 gems.", MessageBody());
            Click(Field<Button>(Find<MessageView>(), "_primaryButton"));
            Assert.Equal(30, UserInfo.Instance.FavorAmount);
            Assert.Null(Find<MessageView>());

            // Two more presses while linked neither open the reward again nor add gems.
            Find<SettingsView>().OnFBConnectPressed();
            Find<SettingsView>().OnFBConnectPressed();
            Run(0.1f);
            Assert.True(FacebookHelper.Instance.IsConnected);
            Assert.Null(Find<MessageView>());
            Assert.Equal(30, UserInfo.Instance.FavorAmount);
            Assert.Empty(Errors);
        }

        [Fact]
        public void RefusedSignInShowsTheFailureDialog()
        {
            StartGame(2.5f);
            OpenInbox();
            // No account is available, so connect fails: the login view closes and the failure
            // dialog opens.
            Click(Field<Button>(Find<FBLoginView>(), "_connectButton"));

            Assert.False(FacebookHelper.Instance.IsConnected);
            Assert.Null(Find<FBLoginView>());
            Find<FBLoginFailureView>().OnClosePressed();
            Run(0.1f);
            Assert.Null(Find<FBLoginFailureView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void InboxAnswersRequestsThenGiftsThenInvitesFriends()
        {
            SoomlaProfile.Contacts.Add(new UserProfile { ProfileId = "fb-9", FirstName = "Cy" });
            StartConnected();
            Find<HUDView>().OnMessageCenterButtonPressed();
            // The spinner shows while the inbox loads and is gone after a short run.
            Assert.True(Shown("ProcessingViewDialog"));
            Run(0.1f);
            Assert.False(Shown("ProcessingViewDialog"));

            // With one request waiting, the inbox opens on Requests; each execute answers what is
            // selected and moves on to gifts, then invites, and then the inbox closes.
            Assert.Equal("Requests", ExecuteLabel());
            Assert.Single(Find<SocialView>().GetComponentsInChildren<SocialCurrencyRequestItemView>());
            Find<SocialView>().OnExecuteButtonPressed();
            Run(0.1f);
            Assert.Equal("Gifts", ExecuteLabel());
            Find<SocialView>().OnExecuteButtonPressed();
            Run(0.1f);
            Assert.Equal("Invite", ExecuteLabel());
            Find<SocialView>().OnExecuteButtonPressed();
            Run(0.1f);

            // Answering the requests sent item 1300 to fb-3 and fb-2 in that order, taking the
            // gift added 1 social point, and inviting asked Soomla about fb-9.
            Assert.Equal(new[] { "fb-3:1300", "fb-2:1300" }, GameServerStandIn.Instance.SentGifts.Select(g => g.ToFbuid + ":" + g.ItemId));
            Assert.Empty(GameServerStandIn.Instance.Gifts);
            Assert.Empty(GameServerStandIn.Instance.Requests);
            Assert.Equal(1, AppUserInfo.Instance.SocialPoint);
            Assert.Contains("Invite facebook fb-9", SoomlaProfile.Asked);
            Assert.Null(Find<SocialView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void EmptyInboxGoesToAddFriendsAndTakesTheSpinnerAway()
        {
            SoomlaProfile.Contacts.Add(new UserProfile { ProfileId = "fb-9", FirstName = "Cy" });
            StartConnected();
            // With no gifts or requests, the inbox goes straight to invites and the spinner is
            // already gone.
            GameServerStandIn.Instance.Gifts.Clear();
            GameServerStandIn.Instance.Requests.Clear();
            OpenInbox();

            Assert.Equal("Invite", ExecuteLabel());
            Assert.False(Shown("ProcessingViewDialog"));
        }

        [Fact]
        public void NothingSelectedKeepsTheSection()
        {
            StartConnected();
            OpenInbox();
            // Turning the toggle off leaves nobody chosen, so execute shows a message, stays on
            // Requests and leaves the request unanswered.
            Find<SocialView>().OnToggle(false);
            Find<SocialView>().OnExecuteButtonPressed();
            Run(0.1f);

            Assert.Equal("Choose someone first.", MessageBody());
            Assert.Equal("Requests", ExecuteLabel());
            Assert.Single(GameServerStandIn.Instance.Requests);
        }

        [Fact]
        public void GiftsPastTheSocialPointCapAreTrimmedAndTheInboxCloses()
        {
            StartConnected();
            GameServerStandIn.Instance.Requests.Clear();
            GameServerStandIn.Instance.Gifts.Add(new GameServerStandIn.Gift { giftId = "g2", senderFbuid = "fb-4", itemId = 1300, itemQuantity = 1 });
            // At 49 social points one gift reaches 50: the other gift stays unclaimed, the cap
            // message shows and the inbox closes, and reopening it claims nothing more.
            AppUserInfo.Instance.SocialPoint = 49;
            OpenInbox();
            Find<SocialView>().OnExecuteButtonPressed();
            Run(0.1f);

            Assert.Equal(50, AppUserInfo.Instance.SocialPoint);
            Assert.Single(GameServerStandIn.Instance.Gifts);
            Assert.Equal(AppSharedStrings.FBMaxQuickServe, MessageBody());
            Assert.Null(Find<SocialView>());

            Click(Field<Button>(Find<MessageView>(), "_closeButton"));
            OpenInbox();
            Find<SocialView>().OnExecuteButtonPressed();
            Run(0.1f);
            Assert.Single(GameServerStandIn.Instance.Gifts);
            Assert.Equal(50, AppUserInfo.Instance.SocialPoint);
        }

        [Fact]
        public void QuickServeForSocialPointsAsksToConnectThenOpensTheInbox()
        {
            // All within the soup's first second: with under 5 seconds left the speed-up is free.
            SoomlaProfile.AvailableAccount = Pat;
            StartGame(2.1f);
            LevelTests.CookSoup();
            Tap(CellOf(200));
            CraftingProgressView progress = Find<CraftingProgressView>();
            progress.OnQuickServeTapped();
            Click(Field<Button>(Find<FBLoginView>(), "_connectButton"));
            Click(Field<Button>(Find<MessageView>(), "_closeButton"));
            // Quick serve asks an unlinked player to connect; once linked, it opens the inbox on
            // Requests.
            progress.OnQuickServeTapped();
            Run(0.1f);
            Assert.Equal("Requests", ExecuteLabel());
            Find<SocialView>().OnClosePressed();

            // With 20 social points, quick serve spends 2, leaving 18, and records the fertilize
            // change event.
            AppUserInfo.Instance.SocialPoint = 20;
            progress.OnQuickServeTapped();
            Run(0.1f);
            Assert.Equal(18, AppUserInfo.Instance.SocialPoint);
            Assert.Equal("FertilizeSocialCookingCraftChangeEventMessage", GameServerStandIn.Instance.ChangeEvents.Last().Name);
        }
    }
}
