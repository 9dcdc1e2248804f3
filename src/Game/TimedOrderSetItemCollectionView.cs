using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Binds a controller to the ICollectionView on this same GameObject.
	/// </summary>
	public class TimedOrderSetItemCollectionView : MonoBehaviour, IConfigurable<TimedOrderSetItemCollectionViewController>
	{
		[SerializeField]
		private GridLayoutGroup _layout = null;

		public GridLayoutGroup Layout { get { return _layout; } }

		public void Configure(TimedOrderSetItemCollectionViewController controller)
		{
			// Both roles are set before ReloadData so the reload works against this controller.
			var dataSource = gameObject.GetComponent<ICollectionView>();
			dataSource.ElementCallbackSubscriber = controller;
			dataSource.DataProvider = controller;
			dataSource.ReloadData();
		}
	}
}
