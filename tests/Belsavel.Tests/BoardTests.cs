/*
 * Exercises the cell board a player gets at login: the items and behaviours each cell carries, the
 * progress slider that follows the selected cell, holding an item to lift it into edit mode with
 * the shop open, committing or reverting a move, and the ground, wall and wall-decoration edit
 * modes. Each test starts the game for a set time, drives it with taps, holds, drags and button
 * presses, then checks cell positions, the current game mode and which views are shown. Holds
 * sleep on real time, so these tests take wall-clock time. Most tests end by asserting that no
 * errors were logged.
 */
using System.Linq;
using System.Threading;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Belsavel.Tests
{
    /// <summary>The board built at login, the contextual slider, lifting and moving items, and the edit modes.</summary>
    public class BoardTests : PlayerStateTest, System.IDisposable
    {
        /// <summary>Leaves the edit mode a test ended in, so its handlers' listeners do not outlive it.</summary>
        void System.IDisposable.Dispose()
        {
            // Turning off the current mode first lets the handlers unsubscribe before the base
            // teardown runs.
            GameModeManager.Instance.DisableCurrentGameMode();
            Dispose();
        }

        /// <summary>A player's hold on a board object; the lift waits 650 ms of real time.</summary>
        private static void Hold(Component target)
        {
            // Press, let 0.6 s of game time pass, then sleep 700 ms of real time so the press
            // outlasts the 650 ms mark before it is released; the tap-then-wait case in
            // HoldLiftsTheItemAndOpensTheShop shows a released press does not lift.
            TappableObject tappable = target.GetComponent<TappableObject>();
            tappable.TapBegan();
            Run(0.6f);
            Thread.Sleep(700);
            Run(0.1f);
            tappable.TapEnded();
            Run(0.1f);
        }

        /// <summary>
        /// A view counts as shown only if it exists and is active in the hierarchy, so a view that
        /// is present but hidden gives false.
        /// </summary>
        private static bool Shown<T>() where T : Component
        {
            T view = Find<T>();
            return view != null && view.gameObject.activeInHierarchy;
        }

        [Fact]
        public void Board_IsBuiltFromThePlayersCells()
        {
            // One second of start-up is enough for all 12 of the player's cells to be built, each
            // with its item loaded.
            StartGame(1f);

            Cell[] cells = CellRegistry.Instance.Cells.ToArray();
            Assert.Equal(12, cells.Length);
            Assert.All(cells, c => Assert.NotNull(c.item.LoadedItem));
            // Each cell stands at its record's x and z, at height 0.
            Assert.All(cells, c => Assert.Equal(new Vector3(c.CellInfo.BaseCell.x, 0f, c.CellInfo.BaseCell.z), c.transform.position));
            // Behaviours follow the item: storage on 600, cooking on 200, grocer on 620, order
            // board on 650, door on 700 and the board-mode handler on 400; item 500 stands turned
            // 90 degrees, compared to one decimal place.
            Assert.NotNull(CellOf(600).GetComponent<ShowStorageOnSelected>());
            Assert.NotNull(CellOf(200).GetComponent<CookingCellBehaviour>());
            Assert.NotNull(CellOf(620).GetComponent<GrocerShopBehaviour>());
            Assert.NotNull(CellOf(650).GetComponent<OrderBoardBehaviour>());
            Assert.NotNull(CellOf(700).GetComponent<Door>());
            Assert.NotNull(CellOf(400).GetComponent<LocalBoardModeHandler>());
            Assert.Equal(90f, CellOf(500).transform.rotation.eulerAngles.y, 1);
            // An item with no cell prefab of its own gets the plain cell, off the board until placed.
            Cell unknown = BoardManager.Instance.CreateItem(4242);
            Assert.IsType<AppCell>(unknown);
            Assert.Null(Cell.GetCellWithItemId(4242));
            Assert.Empty(Errors);
        }

        [Fact]
        public void ContextualSliderFollowsTheSelectedCell()
        {
            // Starts a dish at the stove by picking its first row and pressing cook, so the stove
            // has a craft in progress for the slider to show.
            StartGame(2.5f);
            Tap(CellOf(200));
            CookingView cooking = Find<CookingView>();
            Click(Field<Button>(cooking.GetComponentsInChildren<CookingRowView>()[0], "_button"));
            Click(Field<Button>(cooking, "_cookButton"));

            // The slider shows only while the cooking stove is selected: selecting the table hides
            // it and selecting the stove again brings it back.
            Tap(CellOf(200));
            Assert.True(Shown<CraftingProgressView>());
            Tap(CellOf(400));
            Assert.False(Shown<CraftingProgressView>());
            Tap(CellOf(200));
            Assert.True(Shown<CraftingProgressView>());
            // Six more seconds finish the dish; the stove then has no contextual behaviours left
            // and the slider is gone.
            Run(6f);
            Assert.Empty(CellOf(200).GetComponents<ContextualCellBehaviour>());
            Assert.False(Shown<CraftingProgressView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void HoldLiftsTheItemAndOpensTheShop_ATapDoesNot()
        {
            StartGame(2.5f);
            Cell table = CellOf(400);

            // A tap followed by a real 700 ms wait does not lift, because the press ended before
            // the wait; the mode stays LocalBoardMode.
            Tap(table);
            Thread.Sleep(700);
            Run(0.1f);
            Assert.Equal(typeof(LocalBoardMode), GameModeManager.Instance.CurrentMode);
            // Holding the storage cell, item 600, lifts nothing, whereas holding the table
            // switches to EditableItemEditMode.
            Hold(CellOf(600));
            Assert.Equal(typeof(LocalBoardMode), GameModeManager.Instance.CurrentMode);
            Hold(table);
            Assert.Equal(typeof(EditableItemEditMode), GameModeManager.Instance.CurrentMode);
            // The lifted table gets a lift effect and a drag component, and the shop opens while
            // storage stays closed.
            Assert.NotNull(table.GetComponent<CellLiftEffect>());
            Assert.NotNull(table.GetComponent<DraggableObjectAlongPlane>());
            Assert.True(Shown<ShopView>());
            Assert.Null(Find<StorageView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void TapElsewhereCommitsTheLiftedItem_ClosingTheShopPutsItBack()
        {
            StartGame(2.5f);
            Cell table = CellOf(400);
            Cell chair = CellOf(500);
            Hold(table);

            // The table is dragged to x 3, z 2; tapping the chair commits the table there, moves
            // the drag component over to the chair and keeps the edit mode.
            table.GetComponent<DraggableObjectAlongPlane>().DragTo(new Vector3(3f, 0f, 2f));
            Tap(chair);
            Assert.Equal(new[] { 3, 2 }, new[] { table.CellInfo.BaseCell.x, table.CellInfo.BaseCell.z });
            Assert.Null(table.GetComponent<DraggableObjectAlongPlane>());
            Assert.NotNull(chair.GetComponent<DraggableObjectAlongPlane>());
            Assert.Equal(typeof(EditableItemEditMode), GameModeManager.Instance.CurrentMode);

            // The chair is dragged to (1, 0, 1), but closing the shop leaves it at (2, 0, 3)
            // without a lift effect and returns to LocalBoardMode.
            chair.GetComponent<DraggableObjectAlongPlane>().DragTo(new Vector3(1f, 0f, 1f));
            Find<ShopView>().OnClosePressed();
            Run(0.1f);
            Assert.Equal(typeof(LocalBoardMode), GameModeManager.Instance.CurrentMode);
            Assert.Equal(new Vector3(2f, 0f, 3f), chair.transform.position);
            Assert.Null(chair.GetComponent<CellLiftEffect>());
            // Back in board mode, a tap on item 600 opens storage again.
            Tap(CellOf(600));
            Assert.NotNull(Find<StorageView>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void GroundAndWallModesSetAndRestoreTheCameraMask()
        {
            StartGame(1f);
            // The mask with no edit mode on, compared against the mask after each mode ends.
            LayerMask before = CameraController.GetLayerMask();
            GroundEditModeHandler ground = new GameObject("Floor").AddComponent<GroundEditModeHandler>();
            WallEditModeHandler wall = new GameObject("Wall").AddComponent<WallEditModeHandler>();
            // Gives the wall handler's object a drag component so the test can see it removed when
            // the mode ends.
            wall.gameObject.AddComponent<DraggableObjectAlongPlane>();

            GameModeManager.Instance.EnableGameMode<GroundEditMode>(new IGameModeListener<GroundEditMode>[] { ground });
            Assert.Equal(LayerMask.GetMask("Ground"), (int)CameraController.GetLayerMask());
            Assert.True(ground.IsSubscribed);
            // Enabling a second mode replaces the first: the ground handler is unsubscribed and
            // the mask switches from Ground to Walls.
            GameModeManager.Instance.EnableGameMode<WallEditMode>(new IGameModeListener<WallEditMode>[] { wall });
            Assert.False(ground.IsSubscribed);
            Assert.Equal(LayerMask.GetMask("Walls"), (int)CameraController.GetLayerMask());
            // Disabling, then running 0.1 s, restores the earlier mask and removes the wall's drag
            // component.
            GameModeManager.Instance.DisableCurrentGameMode();
            Run(0.1f);
            Assert.Equal((int)before, (int)CameraController.GetLayerMask());
            Assert.Null(wall.GetComponent<DraggableObjectAlongPlane>());

            // Destroying the handler's object while its mode is on restores the mask too, without
            // an explicit disable.
            GameModeManager.Instance.EnableGameMode<WallEditMode>(new IGameModeListener<WallEditMode>[] { wall });
            Object.Destroy(wall.gameObject);
            Run(0.1f);
            Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        }

        [Fact]
        public void DraggingAWallDecorationHidesTheEditMenu()
        {
            // onTheWall completes a cell record at x 5, z 0 with rotation 0, so items 900 and 710
            // share that spot; door opens the record of item 700.
            string door = "{\"baseCell\": {\"cellId\": 12, \"itemId\": 700";
            string onTheWall = "\"craftId\": 0, \"secondaryItemId\": 0, \"startTime\": 0, \"isConstructable\": false, \"x\": 5, \"z\": 0, \"rotation\": 0}, \"quantity\": 0, \"needsTap\": false},\n    ";
            UsePlayer(door, "{\"baseCell\": {\"cellId\": 13, \"itemId\": 900, " + onTheWall + "{\"baseCell\": {\"cellId\": 14, \"itemId\": 710, " + onTheWall + door);
            StartGame(2.5f);
            Cell painting = CellOf(710);
            Hold(painting);
            // The move menu is presented without its transition, so it can be found after 0.1 s.
            new ItemMoveViewController(painting.GetComponent<IEditableItem>()).Present(ViewPresentation.Immediate);
            Run(0.1f);
            // The menu's CanvasGroup carries its visibility: alpha 0 and not interactable during
            // the drag, alpha 1 once the drag ends.
            CanvasGroup menu = Find<AppWallDecoItemEditMenu>().gameObject.GetOrAddComponent<CanvasGroup>();
            DraggableObjectAlongPlane drag = painting.GetComponent<DraggableObjectAlongPlane>();

            drag.BeginDrag();
            Assert.Equal(0f, menu.alpha);
            Assert.False(menu.interactable);
            drag.DragTo(new Vector3(4f, 0f, 0f));
            drag.EndDrag();
            Assert.Equal(1f, menu.alpha);
            Assert.Equal(4f, painting.transform.position.x);
            // Dragging back to x 5, the spot the painting shares with item 900, still counts as a
            // valid placement.
            drag.DragTo(new Vector3(5f, 0f, 0f));
            Assert.True(painting.GetComponent<EditableCellItem>().IsItemPlacementValid());
            Assert.Empty(Errors);
        }
    }
}
