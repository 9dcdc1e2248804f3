using System;
using System.Linq;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A state of an appliance's "CookingStateMachine": while "Crafting", selecting the cell shows
    /// the cooking slider; in the states its data names, the dish being cooked stands on the
    /// appliance. The data is its own StateData unless the appliance's model configures it
    /// (CookingStateMachineConfig).
    /// </summary>
    public class CookingStateMachineBehaviour : StateMachineBehaviour
    {
        private const string kCraftingState = "Crafting";

        [Serializable]
        public class CookingStateData
        {
            public string state;
            public bool showFood;
        }

        public CookingStateData[] StateData = { new CookingStateData { state = "ReadyToHarvest", showFood = true } };

        private CookingStateData[] _data;
        private GameObject _food;

        public void Configure(CookingStateData[] data)
        {
            _data = data;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            CookingCellBehaviour cell = animator.GetComponent<CookingCellBehaviour>();
            if (cell == null)
            {
                return;
            }
            if (stateInfo.IsName(kCraftingState))
            {
                ContextualCellBehaviour.AddContextualCellBehaviour<CraftingProgressViewController>(cell);
            }
            if (cell.SecondaryItemId != 0 && (_data ?? StateData).Any(d => d.showFood && stateInfo.IsName(d.state)))
            {
                _food = CookingProductManager.ShowFood(cell, cell.SecondaryItemId);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            CookingCellBehaviour cell = animator.GetComponent<CookingCellBehaviour>();
            if (cell != null && stateInfo.IsName(kCraftingState))
            {
                ContextualCellBehaviour.RemoveContextualCellBehaviour<CraftingProgressViewController>(cell);
            }
            if (_food != null)
            {
                Destroy(_food);
                _food = null;
            }
        }
    }
}
