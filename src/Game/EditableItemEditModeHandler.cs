/*
 * Moves an editable item through edit game mode. On entering, it pauses mesh merging, adds lift,
 * pulse, rotation and plane-drag components, and listens for the re-enter message. On leaving, it
 * removes those components and then either resets the item's position or removes the item. While
 * not subscribed, a tap closes the current mode and opens edit mode for the tapped object. Each
 * phase also forwards a matching SendMessage to the other components on the object.
 */
using UnityEngine;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	/// Use as existing cell edit mode is.
	public class EditableItemEditModeHandler : MonoBehaviour, IGameModeHandler, IGameModeListener, IGameModeListener<EditableItemEditMode>
	{
		protected IEditableItem _item;

		public EditableItemEditModeHandler() {}

		protected virtual void Awake()
		{
			// Every mode callback dereferences _item, so an IEditableItem must be on the same
			// GameObject.
			_item = gameObject.GetComponent<IEditableItem>();
		}

		protected virtual void EditableItemEditModeOnObjectTapEnded(TappableObject tappableObject)
		{
			if (IsSubscribed)
			{
				return;
			}

			// The broadcast comes first so the item currently in edit mode commits its position
			// before DisableCurrentGameMode runs the leave callbacks that reset or remove it.
			Messenger.Broadcast(Messenger.MessageType.CellReenterEditMode);
			GameModeManager.Instance.DisableCurrentGameMode();

			var listeners = tappableObject.GetComponents<IGameModeListener<EditableItemEditMode>>();
			GameModeManager.Instance.EnableGameMode<EditableItemEditMode>(listeners);
		}

		public virtual void WillEnterGameMode()
		{
			if (_item.MeshMergeController != null)
			{
				_item.MeshMergeController.DisableMerge();
			}

			// This is registered on entering and removed in WillLeaveGameMode, so only an item
			// that is currently in edit mode answers the re-enter broadcast.
			Messenger.AddListener(Messenger.MessageType.CellReenterEditMode, HandleCellReenterEditMode);
		}

		protected virtual string[] DragAlongLayerMaskNames
		{
			get 
			{
				// Wall decorations may be dragged along the Walls layer as well as Pathfinder; all
				// other items use only Pathfinder.
				if (IsWallDeco) 
				{
					return new[] {"Pathfinder", "Walls"};
				}
				else 
				{
					return new[] {"Pathfinder"};
				}
			}
		}

		private bool IsWallDeco 
		{
			get
			{
				// An item id with no entry in AppItemList counts as not a wall decoration.
				AppItemMessage itemMessage = Singleton<AppItemList>.Instance.LoadById(_item.ItemId);
				return itemMessage != null && itemMessage.IsWallDeco; 
			}
		}

		public virtual void DidEnterGameMode()
		{
			if (IsWallDeco) 
			{
				gameObject.transform.parent = BoardManager.Instance.transform;
			}

			gameObject.GetOrAddComponent<CellLiftEffect>();
			gameObject.GetOrAddComponent<CellPulseEffect>();
			gameObject.GetOrAddComponent<RotatableCell>();
			var drag = gameObject.GetOrAddComponent<DraggableObjectAlongPlane>();
			// The drag mask is rebuilt from the layer names on every entry, so an override of
			// DragAlongLayerMaskNames takes effect here.
			drag.dragAlongLayerMask = LayerMaskExtensions.NamesToMask(DragAlongLayerMaskNames);
			gameObject.SendMessage("DidEnterCellEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void WillReenterGameMode() {}

		public void DidReenterGameMode() {}

		public virtual void WillLeaveGameMode()
		{
			gameObject.RemoveComponent<CellLiftEffect>();
			gameObject.RemoveComponent<CellPulseEffect>();
			gameObject.RemoveComponent<RotatableCell>();
			gameObject.RemoveComponent<DraggableObjectAlongPlane>();

			Messenger.RemoveListener(Messenger.MessageType.CellReenterEditMode, HandleCellReenterEditMode);

			gameObject.SendMessage("WillLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public virtual void DidLeaveGameMode()
		{
			if (_item.MeshMergeController != null)
			{
				_item.MeshMergeController.ReenableMerge();
			}

			// Remove item if not being replaced by a confirmation message when existing.
			if (_item.IsPlacedInWorld())
			{
				_item.ResetPosition();
			}
			else 
			{
				_item.RemoveItem();
			}

			gameObject.SendMessage("DidLeaveCellEditMode", SendMessageOptions.DontRequireReceiver);

		}

		private void HandleCellReenterEditMode()
		{
			_item.CommitPosition();
		}

		public bool IsSubscribed { get; set; }

		public void AddHandler(GameObject obj)
		{
			// GetType() adds the runtime type, so a subclass handler adds another subclass
			// instance rather than the base class.
			obj.GetOrAddComponent(GetType());
		}
	}
}
