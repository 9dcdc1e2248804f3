/*
 * Root view of the order board dialog. It stores its controller on Configure, asks it to present
 * the collection view each time the dialog begins showing, and relays info button presses. The
 * controller calls OnElementAnimationStateChanged to block input on the canvas group while
 * elements animate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class OrderBoardView : MonoBehaviour, IConfigurable<OrderBoardViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField] private OrderBoardCollectionView _collectionView;
		
		private OrderBoardViewController _controller;

		#region UTILITY METHODS
		private void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}
		
		private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this); 
		}
		#endregion UTILITY METHODS
		
		#region PUBLIC METHODS
		public void Configure(OrderBoardViewController controller)
		{
			_controller = controller;
		}
		
		public void OnViewShowBegin(GameObject view)
		{
			_controller.PresentCollectionViewController(_collectionView);
		}
		
		public void OnElementAnimationStateChanged(bool isAnimating)
		{
			GetComponent<CanvasGroup>().interactable = !isAnimating;
		}
		
		public void OnInfoButtonPressed()
		{
			_controller.ShowOrderboardInfo();
		}
		#endregion PUBLIC METHODS
	}
}
