using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.Crafting
{
    /// <summary>
    /// A cell that crafts: it keeps the craft in its cell record, starts, speeds up and collects
    /// crafts through its models, and drives its animator (int CraftId, int SecondaryItemId, bool
    /// CraftMaturityReached). A tap on the idle cell opens the craft view, on a finished craft
    /// collects it; a tap while crafting selects the cell, which shows its contextual slider.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    public abstract class CraftCellBehaviour : MonoBehaviour
    {
        private const string kCraftIdParameter = "CraftId";
        private const string kSecondaryItemIdParameter = "SecondaryItemId";
        private const string kMaturityReachedParameter = "CraftMaturityReached";

        protected Animator _animator;

        private ICraftModel _craftModel;
        private IHarvestCraftModel _harvestModel;
        private ulong _modelCellId;

        protected abstract string AnimatorControllerName { get; }

        protected abstract ICraftModel LoadCraftModel(ulong cellId);

        protected abstract IHarvestCraftModel LoadHarvestCraftModel(ulong cellId);

        public Cell Cell { get; private set; }

        public ICellMessage CellMessage
        {
            get { return Cell.CellInfo; }
        }

        /// <summary>The models of the cell's current id (a placed cell gets its id late).</summary>
        public ICraftModel CraftModel
        {
            get
            {
                LoadModels();
                return _craftModel;
            }
        }

        public IHarvestCraftModel HarvestModel
        {
            get
            {
                LoadModels();
                return _harvestModel;
            }
        }

        public int SecondaryItemId
        {
            get { return CellMessage.BaseCell.secondaryItemId; }
        }

        public int FertilizeCost
        {
            get { return CraftModel.FertilizeCost; }
        }

        public long CraftMaturity
        {
            get { return CellMessage.BaseCell.craftId == 0 ? 0 : CraftModel.CraftMaturity(CellMessage.BaseCell.craftId); }
        }

        public long CraftTimeElapsed
        {
            get { return CellMessage.BaseCell.craftId == 0 ? 0 : TimeUtils.Now - CellMessage.BaseCell.startTime; }
        }

        public long CraftTimeRemaining
        {
            get { return System.Math.Max(0, CraftMaturity - CraftTimeElapsed); }
        }

        public bool IsCrafting()
        {
            return CellMessage.BaseCell.craftId != 0 && CraftTimeRemaining > 0;
        }

        public bool IsReadyToHarvest()
        {
            return CellMessage.BaseCell.craftId != 0 && CraftTimeRemaining == 0;
        }

        #region Engine messages

        private void Awake()
        {
            Cell = GetComponent<Cell>();
            SetupStateMachine();
            HandleOnAwake();
        }

        private void OnDestroy()
        {
            HandleOnDestroy();
        }

        private void Update()
        {
            if (_animator != null && IsReadyToHarvest())
            {
                _animator.SetBool(kMaturityReachedParameter, true);
            }
        }

        private void OnObjectTapEnded(TappableObject tappableObject)
        {
            if (tappableObject.IsHolding)
            {
                return;
            }
            if (IsReadyToHarvest())
            {
                HarvestCraft();
            }
            else if (!IsCrafting() && Cell.IsFullyBuilt())
            {
                OpenCraftView();
            }
        }

        #endregion

        protected virtual void HandleOnAwake()
        {
        }

        protected virtual void HandleOnDestroy()
        {
        }

        /// <summary>Gives the cell its own copy of the controller and the record's craft state.</summary>
        protected virtual void SetupStateMachine()
        {
            _animator = gameObject.GetOrAddComponent<Animator>();
            RuntimeAnimatorController controller = Resources.Load<RuntimeAnimatorController>(AnimatorControllerName);
            if (controller != null)
            {
                _animator.runtimeAnimatorController = Instantiate(controller);
            }
            _animator.SetInteger(kCraftIdParameter, CellMessage.BaseCell.craftId);
            _animator.SetInteger(kSecondaryItemIdParameter, SecondaryItemId);
            _animator.SetBool(kMaturityReachedParameter, IsReadyToHarvest());
        }

        /// <summary>
        /// The idle, built cell pulses, the camera zooms to it, the calls to action hide and the
        /// model opens the craft view.
        /// </summary>
        protected virtual void OpenCraftView()
        {
            gameObject.GetOrAddComponent<CellPulseEffect>();
            new GameActionZoomToPosition(Cell.Anchor.position).Execute();
            CTABehaviour.DisableCTAs();
            CraftModel.PresentCraftView();
        }

        /// <summary>Starts the craft on the idle, built cell when the model allows and is paid.</summary>
        public virtual bool StartCraft(int craftId)
        {
            CellMessage record = CellMessage.BaseCell;
            if (record.craftId != 0 || !Cell.IsFullyBuilt() || !CraftModel.StartCraft(craftId))
            {
                return false;
            }
            record.craftId = craftId;
            record.secondaryItemId = CraftModel.ProductItemId(craftId);
            record.startTime = TimeUtils.Now;
            _animator.SetInteger(kCraftIdParameter, craftId);
            _animator.SetBool(kMaturityReachedParameter, false);
            global::Belsavel.Crafting.CraftModel.CellCraftStarted(Cell.CellId, craftId);
            return true;
        }

        /// <summary>Finishes the running craft at once when the model is paid.</summary>
        public virtual bool Fertilize()
        {
            if (!IsCrafting() || !CraftModel.Fertilize())
            {
                return false;
            }
            CellMessage.BaseCell.startTime = TimeUtils.Now - CraftMaturity;
            _animator.SetBool(kMaturityReachedParameter, true);
            return true;
        }

        /// <summary>Collects the finished craft through the harvest model and clears it from the cell.</summary>
        public virtual bool HarvestCraft()
        {
            CellMessage record = CellMessage.BaseCell;
            int craftId = record.craftId;
            int productItemId = record.secondaryItemId;
            if (!IsReadyToHarvest() || !HarvestModel.HarvestCraft())
            {
                return false;
            }
            record.craftId = 0;
            record.secondaryItemId = 0;
            _animator.SetBool(kMaturityReachedParameter, false);
            _animator.SetInteger(kCraftIdParameter, 0);
            HarvestCraftModel.CellCraftHarvested(Cell.CellId, craftId, productItemId);
            return true;
        }

        private void LoadModels()
        {
            if (_craftModel == null || _modelCellId != Cell.CellId)
            {
                _modelCellId = Cell.CellId;
                _craftModel = LoadCraftModel(_modelCellId);
                _harvestModel = LoadHarvestCraftModel(_modelCellId);
            }
        }
    }
}
