/*
 * Whenever a tap on the object ends, immediately presents a GrocerRepairViewController for the
 * sibling GrocerShopBehaviour, which RequireComponent keeps on the same object.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	/// Show repair dialog when tapped on.
	[RequireComponent(typeof(GrocerShopBehaviour))]
	public class ShowRepairDialogOnSelected : MonoBehaviour
	{
		private GrocerShopBehaviour _behaviour;

		private void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			var viewController = new GrocerRepairViewController(_behaviour);
			GrocerRepairViewController.Present(viewController, Belsavel.UI.ViewPresentation.Immediate);
		}
	}
}
