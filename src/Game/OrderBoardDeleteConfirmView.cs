/*
 * Dialog body asking the player to confirm deleting an order board slot. Configure stores the
 * controller and sets the message text. When the dialog begins showing, the controller fills the
 * recipe container with required-item views. The delete button runs the controller's delete
 * callback and then hides the dialog.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class OrderBoardDeleteConfirmView : MonoBehaviour, IConfigurable<OrderBoardDeleteConfirmConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		// reusing required item view
		[SerializeField] private RectTransform _recipeContainer;
		[SerializeField] private FontController _deleteConfirmationText;
		
		private OrderBoardDeleteConfirmViewController _controller;
		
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
		public void Configure(OrderBoardDeleteConfirmConfig data)
		{
			_controller = data.controller;
			_deleteConfirmationText.text = _controller.DeleteConfirmationText;
		}
	
		public void OnViewShowBegin(GameObject view)
		{
			_controller.RefreshRecipeViewControllers(_recipeContainer);
		}
		
		public void OnDeleteOrderButtonPressed()
		{
			_controller.DeleteOrder();
			GetComponent<Dialog>().Hide();
		}
		#endregion PUBLIC METHODS
	}
}
