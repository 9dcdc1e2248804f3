/*
 * These tests cover the order board on cell 650, using the Cook, Press and Stored helpers from
 * RewardAreaTest. Cooked dishes fly to the board and fill an order's requirements. Sending an
 * order plays the boxing and finished animations, and collecting pays the rewards and starts the
 * slot's cooldown. Partly filled orders can be finished with gems, and discarding leaves a slot
 * resting until the timer ends or it is sped up with gems.
 */
using System;
using Belsavel.Actions;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;
using Xunit;

namespace Belsavel.Tests
{
    public class OrderBoardTests : RewardAreaTest
    {
        private static OrderBoardSlotView Slot(int index)
        {
            // Slots are matched by their Index, not by their order in the hierarchy. Array.Find
            // returns null if no slot has that index.
            return Array.Find(FindAll<OrderBoardSlotView>(), view => view.Index == index);
        }

        private static AppOrderSlot Order(int index)
        {
            return OrderBoardManager.Instance.GetOrderSlotForIndex(index);
        }

        private static bool BoardIs(string state)
        {
            // The board's state is read from layer 0 of the animator on cell 650.
            return CellOf(650).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
        }

        [Fact]
        public void CookedDishesFlyToTheOrderWhichIsSentBoxedAndPaid()
        {
            StartGame(2.5f);
            OrderBoardBehaviour board = CellOf(650).GetComponent<OrderBoardBehaviour>();
            // The cooked dish is in flight at first. After one more second it has landed and the
            // board's particles are playing.
            Cook(200, 0, 6f);
            Assert.True(board._flyingFood._food);
            Assert.False(Field<ParticleSystem>(board, "particles").isPlaying);
            Run(1f);
            Assert.False(board._flyingFood._food);
            Assert.True(Field<ParticleSystem>(board, "particles").isPlaying);
            Cook(200, 0, 6f);
            Assert.Equal(2, Order(0).ItemRequirements[0].FulfilledCount);
            // Cash and experience are captured after cooking, so the asserts below measure only
            // the order's reward: 40 cash and 10 experience.
            int cash = UserInfo.Instance.Cash, xp = UserInfo.Instance.Experience;

            Tap(CellOf(650));
            Assert.True(Find<OrderBoardView>());
            Assert.Equal("sfx_pantry", Field<AudioSource>(AudioController.Instance, "_effectsSource").clip.name);
            Press(Slot(0), "_sendButton");
            // The board view closes after sending, then the cell plays Boxing and about 0.5 s
            // later reaches Finished, which a tap turns into the reward view.
            Run(1.1f);
            Assert.False(Find<OrderBoardView>());
            Assert.True(BoardIs("Boxing"));
            Run(0.5f);
            Assert.True(BoardIs("Finished"));
            Tap(CellOf(650));
            OrderBoardRewardView rewardView = Find<OrderBoardRewardView>();
            Assert.Equal(2, Field<RectTransform>(rewardView, "_rewardContainer").childCount);
            Assert.Equal(1, Field<RectTransform>(rewardView, "_lootContainer").childCount);
            rewardView.OnCollectButtonPressed();
            Run(0.1f);

            Assert.False(Find<OrderBoardRewardView>());
            Assert.Equal(cash + 40, UserInfo.Instance.Cash);
            Assert.Equal(xp + 10, UserInfo.Instance.Experience);
            Assert.Equal(1, Stored(1200));
            Assert.True(BoardIs("Idle"));
            // Collecting starts a cooldown of 40 to 45 s, with a base speed-up cost of 3 gems.
            // After 45 s the cooldown is 0 and the requirement count starts over.
            Assert.InRange(Order(0).Cooldown, 40, 45);
            Assert.Equal(3, Order(0).BaseFavorSpeedupCost);
            Run(45f);
            Assert.Equal(0, Order(0).Cooldown);
            Assert.Equal(0, Order(0).ItemRequirements[0].FulfilledCount);
            Assert.Empty(Errors);
        }

        [Fact]
        public void PartlyFilledOrderIsFinishedWithGemsAndItsRewardsFlyToTheHud()
        {
            StartGame(2.5f);
            Tap(CellOf(650));
            int gems = UserInfo.Instance.FavorAmount;
            // Slot 1 can be finished for 2 gems without its dishes, and the reward is collected
            // the same way.
            Assert.Equal(2, Order(1).PartialCompleteFavorCost);
            Press(Slot(1), "_finishButton");
            Run(2f);
            Assert.Equal(gems - 2, UserInfo.Instance.FavorAmount);
            Tap(CellOf(650));
            OrderBoardRewardView rewardView = Find<OrderBoardRewardView>();

            // Switching to the flying state launches icons toward the HUD. At least one of them
            // targets the registered cash image, and the reward view closes once they land.
            rewardView.ChangeToFlyingAnimationState();
            Run(0.1f);
            FlyingUIObjectView[] icons = FindAll<FlyingUIObjectView>();
            Assert.NotEmpty(icons);
            Assert.Contains(icons, icon => Field<Transform>(icon, "_to") == Registry<RectTransform>.Instance.NamedObject("HUD_CASH_IMAGE"));
            Run(1f);
            Assert.False(Find<OrderBoardRewardView>());
            Assert.Equal(1, Stored(1200));
            Assert.True(BoardIs("Idle"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void OrderWithoutItsDishesIsNotSentAndFinishingItNeedsTheGems()
        {
            StartGame(2.5f);
            Tap(CellOf(650));
            Assert.False(Field<UnityEngine.UI.Button>(Slot(0), "_sendButton").interactable);
            Assert.False(OrderBoardManager.Instance.SubmitOrder(0));
            Assert.Equal(8, Order(0).PartialCompleteFavorCost);
            // The player has 20 gems, so spending 15 leaves 5, which is below the cost of 8.
            // Finishing the order then shows NotEnoughCurrencyView and changes no gems, cooldown
            // or board state.
            CurrencyManager.Instance.SpendCurrency(15, CurrencyManager.CurrencyType.FAVORPOINTS);

            Press(Slot(0), "_finishButton");
            Assert.True(Find<NotEnoughCurrencyView>());
            Assert.Equal(5, UserInfo.Instance.FavorAmount);
            Assert.Equal(0, Order(0).Cooldown);
            Assert.True(BoardIs("Idle"));
            Assert.Empty(Errors);
        }

        [Fact]
        public void RequiredDishShowsItsSourceForAWhileAndCookLeadsToIt()
        {
            StartGame(2.5f);
            Tap(CellOf(650));
            // The required item's info shows where the dish is made and hides itself after about 3
            // s.
            Click(Field<UnityEngine.UI.Button>(Slot(0).GetComponentInChildren<OrderBoardRequiredItemView>(), "_button"));
            OrderBoardItemInfoView info = Find<OrderBoardItemInfoView>();
            Assert.Equal("Stove", Field<FontController>(info, "_recipeSourceLabel").text);
            Run(3.1f);
            Assert.False(Find<OrderBoardItemInfoView>());

            Click(Field<UnityEngine.UI.Button>(Slot(0).GetComponentInChildren<OrderBoardRequiredItemView>(), "_button"));
            Find<OrderBoardItemInfoView>().OnCookButtonPressed();
            Run(0.1f);
            Assert.False(Find<OrderBoardView>());
            // The arrow is compared with the stove's anchor only on x and z, so a different height
            // still passes.
            Vector3 arrow = Find<HighlightArrow>().transform.position, stove = CellOf(200).Anchor.position;
            Assert.Equal(new Vector2(stove.x, stove.z), new Vector2(arrow.x, arrow.z));
            Run(3.1f);
            Assert.False(Find<HighlightArrow>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void DiscardAsksFirstThenTheSlotRestsUntilSpedUp()
        {
            StartGame(2.5f);
            Tap(CellOf(650));
            Press(Slot(0), "_discardButton");
            OrderBoardDeleteConfirmView confirm = Find<OrderBoardDeleteConfirmView>();
            Assert.Equal(1, Field<RectTransform>(confirm, "_recipeContainer").childCount);
            Assert.Contains("30 seconds", Field<FontController>(confirm, "_deleteConfirmationText").text);
            // Confirming the discard starts a 30 s rest. A second discard of the same slot fails
            // while it rests.
            confirm.OnDeleteOrderButtonPressed();
            Run(0.1f);

            Assert.Equal(30, Order(0).Cooldown);
            Assert.False(OrderBoardManager.Instance.DiscardSlot(0));
            Assert.True(Field<GameObject>(Slot(0), "_cooldownContainer").activeSelf);
            int gems = UserInfo.Instance.FavorAmount;
            // After 10 s the speed-up costs 2 gems. Paying it clears the cooldown and shows the
            // order again.
            Run(10f);
            Assert.Equal(2, Order(0).SpeedUpCost);
            Press(Slot(0), "_speedUpButton");
            Assert.Equal(gems - 2, UserInfo.Instance.FavorAmount);
            Assert.Equal(0, Order(0).Cooldown);
            Assert.True(Field<GameObject>(Slot(0), "_orderContainer").activeSelf);
            Assert.Empty(Errors);
        }
    }
}
