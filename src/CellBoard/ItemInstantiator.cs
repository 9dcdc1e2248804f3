/*
 * Loads an item's model prefab from Resources by the item's name and instantiates it under a
 * parent; CellItem.Load uses the static form.
 */
using System;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Makes an item's art (the model "Models/&lt;item name&gt;") for whoever holds or shows it.</summary>
    public class ItemInstantiator : MonoBehaviour
    {
        private const string kModelsFolder = "Models/";

        public void InstantiateItem(int itemId, Action<GameObject> onInstantiated)
        {
            onInstantiated(MakeItem(itemId, transform));
        }

        public static GameObject MakeItem(int itemId, Transform parent)
        {
            // An id missing from the item list falls back to the id as text, so item 42 loads
            // Models/42.
            string name = CellBoardItemList.Instance.ContainsKey(itemId) ? CellBoardItemList.Instance.LoadById(itemId).BaseItem.name : itemId.ToString();
            GameObject model = Instantiate(Resources.Load<GameObject>(kModelsFolder + name), parent);
            model.name = name;
            return model;
        }
    }
}
