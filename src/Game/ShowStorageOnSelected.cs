/*
 * When a tap on this object ends, opens the storage view for the StorageCellBehaviour on the same
 * object and presents it immediately. The behaviour is fetched once in Awake.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    [RequireComponent(typeof(StorageCellBehaviour))]
	public class ShowStorageOnSelected : MonoBehaviour
	{

        private StorageCellBehaviour _behaviour;

        private void Awake()
        {
            _behaviour = gameObject.GetRequiredComponent<StorageCellBehaviour>();
        }

		private void OnObjectTapEnded(TappableObject tappableObject) 
		{
			// A tap that turned into a hold opens nothing.
			if(tappableObject.IsHolding)
			{
				return;
			}

            StorageViewController.Present(new StorageViewController(_behaviour), ViewPresentation.Immediate);
		}
	}
}
