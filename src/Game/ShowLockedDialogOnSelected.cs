/*
 * Whenever a tap on the object ends, immediately presents a GrocerLockedViewController for the
 * sibling GrocerShopBehaviour, which RequireComponent keeps on the same object.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	/// Show locked dialog when tapped on.
	[RequireComponent(typeof(GrocerShopBehaviour))]
	public class ShowLockedDialogOnSelected : MonoBehaviour
	{
		private GrocerShopBehaviour _behaviour;

		private void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			var viewController = new GrocerLockedViewController(_behaviour);
			GrocerLockedViewController.Present(viewController, Belsavel.UI.ViewPresentation.Immediate);
		}
	}
}
