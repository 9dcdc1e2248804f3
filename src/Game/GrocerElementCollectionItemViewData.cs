/*
 * Plain data for one entry in a grocer element collection view: stock counts, unlock, shelf,
 * enable and jiggle flags, the item id, and the controller it belongs to.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.UI;
namespace Belsavel.Game
{
	public class GrocerElementCollectionItemViewData
	{
		public GrocerElementCollectionViewController controller;
		public int quantityOwned;
		public int maxStock;
		public bool showShelf;
		public bool alreadyUnlocked;
		public bool isUnlocked;
		public bool isEnabled;
		public bool shouldJiggle;
		public int itemId;
	}
}
