/*
 * Drives an order board cell's visuals. Static OrderBoardManager events become Animator triggers.
 * A cooking event starts a food flight that Update advances each frame through FoodFlyingManager;
 * when the flight completes, the flown food is destroyed and a particle burst plays at the food
 * anchor. Subscriptions made in Awake are removed in OnDestroy, and each cell item load moves the
 * food anchor and recreates the particles.
 */
using System;
using UnityEngine;
using Belsavel.Items;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Game.OrderBoard;
using Belsavel.CellBoard;
using Belsavel.Audio;
namespace Belsavel.Game
{
	[RequireComponent(typeof(AppCell))]
	public class OrderBoardBehaviour : MonoBehaviour
    {
		private const string kIdleStateParameterName = "IsIdle";
		private const string kBoxingStateParameterName = "IsBoxing";
		private const string kFinishedStateParameterName = "IsFinished";
		private const string kLockedStateParameterName = "IsLocked";
		private const string kParticleSystemPrefabPath = "BundledContent/Particles/particle_prefabs/OrderboardFoodFlyComplete";
		private const string orderboardTapSound = "sfx_pantry.ogg";

		private Animator _animator;
		private ParticleSystem particles;

        public event Action OrderBoardWasTapped = delegate {};

        public AppItemMessage ItemMessage {get; private set;}

        /// <summary>
        /// Subclasses can override this to load a different animator controller from Resources.
        /// </summary>
        protected virtual string AnimatorControllerName { get { return "OrderBoardStateMachine"; } }
        public AppCell _cell;
        public FoodFlyingManager _flyingFood;
		private Transform _pivot;
        public Transform Pivot
        {
            get
            {
				// Looked up once and cached; if no child named Pivot exists, it stays null and is
				// searched for again on each access.
				if (_pivot == null)
				{
					_pivot = transform.FindChild("Pivot");
				}

				return _pivot;
            }
        }

        void Awake()
        {
            // The required AppCell is fetched first because the item message, the flying food
            // manager and the load handler all depend on it.
            _cell = gameObject.GetRequiredComponent<AppCell>();
            ItemMessage = AppItemList.Instance.LoadById(_cell.ItemId);
            _cell.CellItemLoaded += OnCellItemLoaded;
            ItemInstantiator instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();
            _flyingFood = new FoodFlyingManager(_cell,instantiator,true);
            // FoodFlyingComplete is static, so this handler also hears other boards' managers;
            // FlyingAnimationComplete filters by manager.
            FoodFlyingManager.FoodFlyingComplete += FlyingAnimationComplete;

			AudioOnObjectTapEnded tap = gameObject.GetOrAddComponent<AudioOnObjectTapEnded>();
			tap.AudioFilename = orderboardTapSound;

            SetupStateMachine();
	    	OrderBoardManager.OrderBoardDoneProcessing += HandleOrderBoardDoneProcessing;
	    	OrderBoardManager.OrderBoardProcessingOrders += HandleOrderBoardProcessingOrders;
	    	OrderBoardManager.OrderBoardReadyToProcess += HandleOrderboardReadyToProcess;
	    	OrderBoardManager.OrderBoardLocked += HandleOrderboardLocked;
			HarvestCookingCraftModel.OrderBoardFoodFlyingStart += HandleOrderBoardFoodFlyingStart;
		}

		void OnDestroy()
		{
			OrderBoardManager.OrderBoardDoneProcessing -= HandleOrderBoardDoneProcessing;
			OrderBoardManager.OrderBoardProcessingOrders -= HandleOrderBoardProcessingOrders;
			OrderBoardManager.OrderBoardReadyToProcess -= HandleOrderboardReadyToProcess;
			OrderBoardManager.OrderBoardLocked -= HandleOrderboardLocked;
			HarvestCookingCraftModel.OrderBoardFoodFlyingStart -= HandleOrderBoardFoodFlyingStart;
			FoodFlyingManager.FoodFlyingComplete -= FlyingAnimationComplete;
			if (_cell != null)
			{
				_cell.CellItemLoaded -= OnCellItemLoaded;
			}
		}
		
		private void OnCellItemLoaded(Cell cell) {
			// The food anchor falls back to the cell pivot when the item model has no registered
			// transform reference.
			Transform animTransform = TransformHolder.GetTransformReference(_cell.item.gameObject);
			if (animTransform != null) {
				_flyingFood._foodAnchor = animTransform;
			}
			else {
				_flyingFood._foodAnchor = _cell.pivot;
			}
			
			// Runs on every item load; the earlier particle instance goes, so only the newest is
			// kept in particles.
			if (particles != null) {
				Destroy(particles.gameObject);
			}
			// If the loaded asset is not a GameObject, the cast gives null and no particles are
			// created.
			GameObject particle = GameObject.Instantiate(Resources.Load(kParticleSystemPrefabPath)) as GameObject;
			if (particle != null) {
				// Parented with worldPositionStays false so the effect sits at the anchor's local
				// origin, then stopped so it plays only when a flight completes.
				particle.transform.SetParent(_flyingFood._foodAnchor, false);
				particles = particle.GetComponent<ParticleSystem>();
				particles.Stop();
			}	
		}
        
		private void SetupStateMachine()
		{
            _animator = gameObject.GetOrAddComponent<Animator>();
            // The loaded controller is instantiated so each board animates with its own copy of
            // the controller.
            _animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(AnimatorControllerName));
			// Set the bridge script on the animation manager behaviours
			OrderBoardStateMachineBehaviour[] machines = _animator.GetBehaviours<OrderBoardStateMachineBehaviour>();
			foreach (var machine in machines)
			{
				machine.OrderBoardCell = this;
			}
		}

        void Update()
        {
            if(_flyingFood != null){
                _flyingFood.UpdateAnimation();
            }
        }
        
        void OnObjectTapEnded()
        {
            OrderBoardWasTapped();
        }

		#region 

		void HandleOrderboardReadyToProcess()
		{
			// Trigger names must match parameters defined in the animator controller.
			_animator.SetTrigger(kIdleStateParameterName);
		}

		void HandleOrderBoardProcessingOrders()
		{
			_animator.SetTrigger(kBoxingStateParameterName);
		}

		void HandleOrderBoardDoneProcessing()
		{
			_animator.SetTrigger(kFinishedStateParameterName);
		}

		void HandleOrderboardLocked()
		{
			_animator.SetTrigger(kLockedStateParameterName);
		}

		void HandleOrderBoardFoodFlyingStart (int itemId, Vector3 startPos)
		{
			// Resetting the time to zero restarts the flight from startPos with the given item.
			_flyingFood._foodAnimationStartPoint = startPos;
			_flyingFood._foodAnimationTime = 0f;
			_flyingFood.SecondaryItemId = itemId;
		}

		#endregion

        public void FlyingAnimationComplete(FoodFlyingManager manager)
        {
            if (manager == _flyingFood)
            {				
                Destroy(_flyingFood._food);
				if (particles != null) {
					particles.Stop();
					// Calling Stop before Play restarts the burst from the beginning, even if the
					// previous one is still running.
					particles.Play();
				}
            }
        }
	}
}
