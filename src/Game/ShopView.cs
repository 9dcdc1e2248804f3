/*
 * The root shop view, which wires its two serialized collection views to a ShopViewController. It
 * subscribes to show and hide events through ViewShowHideHelper when created or reused, and
 * unsubscribes and drops the controller when stored or destroyed. When a show begins, it asks the
 * controller to present the category and item collections. Close and the edit and idle animation
 * calls are forwarded to the controller and the animator delegate.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
namespace Belsavel.Game
{
	[RequireComponent(typeof(ShopViewAnimatorEditHideDelegate))]
	public class ShopView : MonoBehaviour, IRecyclable, IConfigurable<ShopViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField]
		private ShopCategoryCollectionView _categoryCollectionView;
		[SerializeField]
		private ShopItemCollectionView _itemCollectionView;

		private ShopViewController _controller;
		private ShopViewAnimatorEditHideDelegate _shopAnimatorDelegate;

		private void Awake()
		{
			_shopAnimatorDelegate = this.gameObject.GetRequiredComponent<ShopViewAnimatorEditHideDelegate>();
			// Awake calls OnReuse directly, so a newly created view is subscribed the same way as
			// a recycled one.
			OnReuse();
		}

		private void OnDestroy()
		{
			OnStore();
		}

		#region IRecyclable implementation
		public void OnReuse()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		public void OnStore()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
			// After this, any show-begin or close call fails until Configure supplies a new
			// controller.
			_controller = null;
		}
		#endregion

		public void Configure(ShopViewController controller)
		{
			_controller = controller;
		}

		#region IViewShowBeginSubscriber implementation
		public void OnViewShowBegin(GameObject view)
		{
			// Configure must have run before the show begins, since this dereferences _controller.
			// The category collection is presented before the item collection.
			_controller.PresentCategoryCollectionViewController(_categoryCollectionView);
			_controller.PresentItemCollectionViewController(_itemCollectionView);
		}
		#endregion

		public void OnClosePressed()
		{
			_controller.CloseSlider();
		}

		#region UIView
		public void DoViewEdit()
		{
			_shopAnimatorDelegate.BeginViewEdit();
		}

		public void DoViewIdle()
		{
			_shopAnimatorDelegate.BeginViewIdle();
		}

		public bool IsInEditState()
		{
			return _shopAnimatorDelegate.IsInEditState();
		}
		#endregion
	}
}
