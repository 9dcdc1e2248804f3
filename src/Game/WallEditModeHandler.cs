using UnityEngine;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	/// A game object receieving IGameModeHandler messages when entering and leaving WallEditMode.
	public class WallEditModeHandler : MonoBehaviour, IGameModeHandler, IGameModeListener, IGameModeListener<WallEditMode>
	{
		private System.Diagnostics.Stopwatch _arrowWatch;
		private GameObject _arrowUIObject;

		/// <summary>
		/// Shared by every instance and filled once, on the first Awake.
		/// </summary>
		private static LayerMask? _masks;
		private LayerMask _prevMasks;

		public WallEditModeHandler() {}

		void Awake()
		{
			if (_masks == null)
			{
				_masks = LayerMask.GetMask(new[] {"Walls"});
			}
		}

		void OnDestroy()
		{
			// Runs only while the camera still uses this mode's walls-only mask, so a handler destroyed
			// mid-mode gives the camera back its saved mask.
			if (CameraController.GetLayerMask() == _masks.Value)
			{
				CameraController.SetLayerMask(_prevMasks);
			}
		}

		public void WillEnterGameMode()
		{
		}

		public void DidEnterGameMode()
		{
			// Saved on entry and restored in DidLeaveGameMode, with the camera reacting only to
			// walls in between.
			_prevMasks = CameraController.GetLayerMask();
			CameraController.SetLayerMask(_masks.Value);

			gameObject.SendMessage("DidEnterWallEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public void WillLeaveGameMode()
		{
			// Wall edit removes the drag component on leaving, so dragging does not continue into
			// the next mode.
			gameObject.RemoveComponent<DraggableObjectAlongPlane>();
			gameObject.SendMessage("WillLeaveWallEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void DidLeaveGameMode()
		{
			CameraController.SetLayerMask(_prevMasks);
			gameObject.SendMessage("DidLeaveWallEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public bool IsSubscribed { get; set; }

		public void AddHandler(GameObject obj)
		{
			obj.GetOrAddComponent(GetType());
		}
	}
}
