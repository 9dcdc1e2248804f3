/*
 * Unity singleton that owns the one shared GrocerInventoryModel, created in Awake. Its reorder
 * methods act on that model and return the same instance. It listens for game-context updates from
 * Awake until OnDestroy, and refreshes the model only when the update includes "UserGrocerItems"
 * or "Board".
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
    public class GrocerInventoryManager : Singleton<GrocerInventoryManager>
    {
        private GrocerInventoryModel _sharedGrocerModel;

        public GrocerInventoryModel SharedGrocerModel
        {
            get
            {
                return _sharedGrocerModel;
            }
        }

        /// <summary>
        /// Maps the item id to its position in GrocerOrderRegistry, then loads or reuses the cached
        /// element model at that position.
        /// </summary>
        public GrocerElementInventoryModel GetGrocerElementModel(int grocerItemId)
        {
            int grocerIndex = GrocerOrderRegistry.IndexOfGrocerOrder(grocerItemId);
            return this.SharedGrocerModel.LoadGrocerModel(grocerIndex);
        }

        public GrocerInventoryModel ReorderSharedGrocerModel(int ingredientId)
        {
            this.SharedGrocerModel.ReorderByIngredient(ingredientId);
            return SharedGrocerModel;
        }
        
        public GrocerInventoryModel ReorderSharedGrocerModel(ulong cellId, int itemId)
        {
            this.SharedGrocerModel.ReorderByCellAndItemId(cellId, itemId);
            return SharedGrocerModel;
        }

        private void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
            _sharedGrocerModel = new GrocerInventoryModel();
        }

        protected override void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
            base.OnDestroy();
        }
        
        /// <summary>
        /// A refresh clears the model's cache, so element models fetched before the refresh are no
        /// longer the ones returned afterwards.
        /// </summary>
        private void HandleOnGameContextUpdated(Dictionary<string, System.Object> updatedKeys)
        {
            if (!updatedKeys.ContainsKey("UserGrocerItems") && !updatedKeys.ContainsKey("Board"))
            {
                return;
            }

            _sharedGrocerModel.RefreshModel();
        }
    }
}
