/*
 * Turns a tap on the object into GrocerShopBehaviour.TapToFinishBuilding, which queues the
 * completion event and sets the animator's fully built trigger.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	/// Finish repair when tapped on.
	public class FinishRepairingOnSelected : MonoBehaviour
	{
		private GrocerShopBehaviour _behaviour;

		private void Awake()
		{
			_behaviour = gameObject.GetRequiredComponent<GrocerShopBehaviour>();
		}

		private void OnObjectTapEnded(TappableObject tappableObject)
		{
			_behaviour.TapToFinishBuilding();
		}
	}
}
