using UnityEngine;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.GameModes;

namespace Belsavel.Game
{
	/// A game object receieving IGameModeHandler messages when entering and leaving GroundEditMode.
	public class GroundEditModeHandler : MonoBehaviour, IGameModeHandler, IGameModeListener, IGameModeListener<GroundEditMode>
	{
		private System.Diagnostics.Stopwatch _arrowWatch;
		private GameObject _arrowUIObject;

		/// <summary>
		/// Shared by every instance and filled once, on the first Awake.
		/// </summary>
		private static LayerMask? _masks;
		private LayerMask _prevMasks;

		public GroundEditModeHandler() {}

		void Awake()
		{
			if (_masks == null)
			{
				_masks = LayerMask.GetMask(new[] {"Ground"});
			}
		}

		void OnDestroy()
		{
			// Runs only while the camera still uses this mode's ground-only mask, so a handler destroyed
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
			// Saved on entry and restored in DidLeaveGameMode; entering twice without leaving
			// would overwrite the saved mask with the ground mask.
			_prevMasks = CameraController.GetLayerMask();
			// While ground editing, the camera reacts only to the ground layer.
			CameraController.SetLayerMask(_masks.Value);

			gameObject.SendMessage("DidEnterGroundEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void WillReenterGameMode()
		{
		}

		public void DidReenterGameMode()
		{
		}

		public void WillLeaveGameMode()
		{
			gameObject.SendMessage("WillLeaveGroundEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public void DidLeaveGameMode()
		{
			CameraController.SetLayerMask(_prevMasks);
			gameObject.SendMessage("DidLeaveGroundEditMode", SendMessageOptions.DontRequireReceiver);
		}

		public bool IsSubscribed { get; set; }

		public void AddHandler(GameObject obj)
		{
			obj.GetOrAddComponent(GetType());
		}
	}
}
