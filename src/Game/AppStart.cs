/*
 * Builds the game scene in code and starts it in a fixed order during Awake. Components are
 * created first, and the IInitializable ones are queued in creation order. Each queued one runs
 * InitializeBeforeLogin, then the server login loads the player's state into the game context,
 * then each runs Initialize; a failure is logged and does not stop the rest. JoinGame then wires
 * converters, factories and NPC spawning, adds the gameplay managers, builds the board and opens
 * the quest UI and HUD. Steps passed to FollowProgress are tracked apart from this, and
 * StartUpComplete is set when the last one reports done.
 */
using System;
using System.Collections.Generic;
using Belsavel.Audio;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.Currency;
using Belsavel.Game.Crafting;
using Belsavel.Game.InteractiveReward;
using Belsavel.Game.Mastery;
using Belsavel.Loot;
using Belsavel.Quests;
using Belsavel.Social;
using Belsavel.Tutorials;
using Belsavel.UI;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The one object the game's scene holds: it creates the managers and app components the scene
    /// would hold, runs their start-up steps around the login to the game server, and follows the
    /// start-up progress steps.
    /// </summary>
    public class AppStart : MonoBehaviour
    {
        /// <summary>
        /// AddSceneObject fills this in creation order, and both loops in Awake call the components
        /// in that same order.
        /// </summary>
        private readonly List<IInitializable> _initializables = new List<IInitializable>();
        /// <summary>
        /// Holds the steps still running. OnStepComplete empties it, and StartUpComplete reports
        /// whether it is empty.
        /// </summary>
        private readonly List<IProgressNotifier> _pendingSteps = new List<IProgressNotifier>();
        /// <summary>
        /// Holds the handle returned by QuestUIManager.Initialize in JoinGame. It is disposed when
        /// this object is destroyed and stays null if JoinGame never ran.
        /// </summary>
        private IDisposable _questUI;

        /// <summary>True once every start-up progress step has reported completion.</summary>
        public bool StartUpComplete { get; private set; }

        void Awake()
        {
            CreateSceneObjects();
            foreach (IInitializable initializable in _initializables)
            {
                initializable.InitializeBeforeLogin();
            }
            // Login sits between the two loops, so work in InitializeBeforeLogin runs before the
            // server reply fills the context, and work in Initialize runs after it.
            Login();
            foreach (IInitializable initializable in _initializables)
            {
                initializable.Initialize();
                // A failed component is only logged; the loop goes on and JoinGame still runs.
                if (initializable.InitializedFailed)
                {
                    Debug.LogError("AppStart: " + initializable.GetType().Name + " failed: " + initializable.InitializeErrorMessage);
                }
            }
            // JoinGame follows the Initialize loop, so everything it wires and builds runs against
            // the context Login loaded.
            JoinGame();
        }

        void OnDestroy()
        {
            if (_questUI != null)
            {
                _questUI.Dispose();
            }
        }

        /// <summary>The managers and app components the scene holds.</summary>
        private void CreateSceneObjects()
        {
            AddSceneObject<ChangeEventController>();
            // The notification prompt is the one progress step followed here, so StartUpComplete
            // turns true once it reports completion.
            FollowProgress(AddSceneObject<StartUpNotificationPrompt>());
            AddSceneObject<AppRewardFactory>();
            AddSceneObject<LootDropManager>().PositionFinder = new AppInteractiveRewardPositionFinder();
            AddSceneObject<CameraController>();
            AddSceneObject<AudioController>();
        }

        /// <summary>
        /// Joins the game's parts once the player's state is in: the registrations, the managers and
        /// listeners, the board built from the player's cells, the quests and the HUD.
        /// </summary>
        private void JoinGame()
        {
            CurrencyManager.Instance.SetPackageConverter(new AppCurrencyPackageConverter());
            new AppCurrencyPackageFactory();
            // Storage cells build their models through this delegate, which takes the storage
            // type, cell id and item id.
            StorageCellBehaviour.ModelFactory = (storageType, cellId, itemId) => new AppStorageModel(storageType, cellId, itemId);
            NPCSpawnHolder.Initialize();
            // The holder is initialized first, and then its spawn transform is read and set as the
            // parent for NPC spawn points.
            NPCSpawnPoint.SpawnParent = NPCSpawnHolder.GetSpawnTransform();

            AddSceneObject<QuestManager>();
            AddSceneObject<ItemMasteryManager>();
            AddSceneObject<DiscoveryManager>();
            AddSceneObject<GrocerInventoryManager>();
            AddSceneObject<LootCustomerManager>();
            AddSceneObject<FastSimulationManager>();
            AddSceneObject<TutorialManager>();
            AddSceneObject<AppDiscoverRecipesAchievements>();
            AddSceneObject<AppExpansionAchievements>();
            AddSceneObject<AppGrocersOpenAchievements>();
            AddSceneObject<AppLevelUpAchievements>();
            AddSceneObject<AppSocialPlatformAuthenticate>();
            AddSceneObject<LevelUpDialogCreator>();
            AddSceneObject<LevelUpFacebookPrompt>();
            AddSceneObject<LevelUpNotificationPrompt>();
            AddSceneObject<AppliancePreAuthNotificationPrompt>();
            AddSceneObject<CookingEventPresenter>();
            AddSceneObject<AppFBIncentivizedLoginRewarder>();
            AddSceneObject<LocalNotificationScheduler>();
            GrocerOrderRegistry.Initialize();

            AppBoard board = AppBoard.Instance;
            AppExpansionList expansions = AppExpansionList.Instance;
            BoardManager.Instance.BuildBoard();
            AddSceneObject<AppBoardExpansionFeature>().Model = new AppBoardExpansionFeatureModel();

            // PreInitializeSetup runs before Initialize, and the handle Initialize returns is kept
            // in _questUI so OnDestroy can dispose it.
            QuestUIManager.Instance.PreInitializeSetup();
            _questUI = QuestUIManager.Instance.Initialize();
            HUDViewController.Present(new HUDViewController());
        }

        private T AddSceneObject<T>() where T : Component
        {
            T component = new GameObject(typeof(T).Name).AddComponent<T>();
            // Components that don't implement IInitializable are still created and returned; they
            // are just not queued.
            IInitializable initializable = component as IInitializable;
            if (initializable != null)
            {
                _initializables.Add(initializable);
            }
            return component;
        }

        private void FollowProgress(IProgressNotifier step)
        {
            _pendingSteps.Add(step);
            step.ProgressCompleteEvent += OnStepComplete;
        }

        private void OnStepComplete(IProgressNotifier step)
        {
            // The handler unsubscribes first, so if a step reports completion again, the list is
            // not touched a second time.
            step.ProgressCompleteEvent -= OnStepComplete;
            _pendingSteps.Remove(step);
            // This is recomputed on each completion and becomes true only when the last followed
            // step leaves the list.
            StartUpComplete = _pendingSteps.Count == 0;
        }

        /// <summary>Takes the player's saved state and the server's clock from the game server.</summary>
        private static void Login()
        {
            GameServerStandIn server = GameServerStandIn.Instance;
            TimeUtils.SyncServerTime(server.ServerTime);
            Dictionary<string, object> context = new Dictionary<string, object>();
            // Each top-level property of the login JSON becomes one context entry, keyed by its
            // name and holding its JToken as the value. A reply with no properties gives an empty
            // dictionary.
            foreach (JProperty entry in JObject.Parse(server.Login()).Properties())
            {
                context[entry.Name] = entry.Value;
            }
            // The controller is reset before the new entries are applied.
            GameContextController.Reset();
            GameContextController.UpdateGameContext(context);
        }
    }
}
