using System;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Marks an item lifted from the shop: tells the shop once the item leaves edit mode, bought or
    /// put back, then removes itself.
    /// </summary>
    public class ShopItemPlacement : MonoBehaviour
    {
        public Action OnPlacementEnded = delegate { };

        private void DidLeaveCellEditMode()
        {
            OnPlacementEnded();
            Destroy(this);
        }
    }
}
