/*
 * Opens the grocer view when a tap on the shop ends, passing the shared grocer model reordered for
 * this cell and item as both constructor arguments.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	/// Show Grocer popup when tapped on.
	[RequireComponent(typeof(GrocerShopBehaviour))]
	public class ShowGrocerPopupOnSelected : MonoBehaviour
	{
		private GrocerShopBehaviour _behaviour;

		private void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			var model = _behaviour.GetReorderedSharedGrocerModel();
			var controller = new GrocerViewController(model, model);
			GrocerViewController.Present(controller, Belsavel.UI.ViewPresentation.Immediate);
		}
	}
}
