/*
 * Binds the item grid to its controller: Configure finds the ICollectionView on the same
 * GameObject, makes the controller its callback subscriber and data provider, then reloads; Layout
 * exposes the grid's cell size for element sizing.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class TimedOrderSetItemCollectionView : MonoBehaviour, IConfigurable<TimedOrderSetItemCollectionViewController>
	{
		[SerializeField]
		private GridLayoutGroup _layout = null;

		public GridLayoutGroup Layout { get { return _layout; } }

		public void Configure(TimedOrderSetItemCollectionViewController controller)
		{
			var collectionView = gameObject.GetComponent<ICollectionView>();
			collectionView.ElementCallbackSubscriber = controller;
			collectionView.DataProvider = controller;
			collectionView.ReloadData();
		}
	}
}
