using System;
using UnityEngine;
using Belsavel.Game;

namespace Belsavel.Grocer
{
    ///
    /// This attaches to a Grocer Shop, then every state enter will turn on and turn off a list of game objects.
    /// 1 game object per state type can be set.
    ///
    /// Sample usage:
    /// Create one game object for each state type. 
    /// Add this component and cycle through the type inspector the game objects to associate.
    ///
	public class GrocerShopVisualStateSwitcher : MonoBehaviour
    {
		[TypeReferences.ClassExtends(typeof(GrocerStateMachineBehaviour))]
		public TypeReferences.ClassTypeReference[] stateTypes;
		public GameObject[] gameObjectsForState = new GameObject[0];
		private GrocerShopBehaviour _grocerShopBehaviour;

		public void GrocerShopInitialized(GrocerShopBehaviour grocerShop)
		{
			_grocerShopBehaviour = grocerShop;
			// Applies the current state at once, then follows later changes; a null state type
			// turns every object off.
			SetState(_grocerShopBehaviour.CurrentStateType);
			_grocerShopBehaviour.StateChanged += HandleStateChanged;
		}

		void OnDestroy()
		{
			if (_grocerShopBehaviour != null)
			{
				_grocerShopBehaviour.StateChanged -= HandleStateChanged;
			}
		}

		private void HandleStateChanged(Type stateType)
		{
			SetState(stateType);
		}

		public void SetState(Type stateType)
		{
			// A state type not in the list leaves the index at -1, so every object is turned off.
			int index = -1;
			for (int i = 0; i < stateTypes.Length; i++) 
			{
				if (stateTypes[i].Type == stateType)
				{
					index = i;
					break;
				}
			}

			// Objects are matched to state types by index; an object with no matching type is
			// always off.
			for (int i = 0; i < gameObjectsForState.Length; i++) 
			{
				var active = i == index;
				gameObjectsForState[i].SetActive(active);
			}
		}
    }
}
