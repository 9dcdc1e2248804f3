/*
 * Turns a tap-and-hold on an item in local board mode into editing that item. When the hold
 * starts, a lift arrow appears and a coroutine waits kTapAndHoldLiftDelayMs. It then enables
 * EditableItemEditMode for the tapped object's listeners, presents the shop and removes the arrow.
 * Ending the tap or starting a drag stops the coroutine and removes the arrow, so the lift happens
 * only if the hold lasts the full delay.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Belsavel.Core;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// Interpret local board mode inputs, such as picking up an item to bring to edit mode.
	public class LocalBoardModeHandler : MonoBehaviour, IBeginDragHandler, IGameModeHandler, IGameModeListener, IGameModeListener<LocalBoardMode>
	{
		/// <summary>
		/// The hold is checked about every 0.01 s, so the callback runs on the first check at or
		/// past 650 ms, which is roughly 0.65 s after the hold starts.
		/// </summary>
		private const int kTapAndHoldLiftDelayMs = 650;
		private const float kLiftProgressInterval = 0.01f;
		private const string kLiftArrowPrefab = "ItemHoldEditModeView";

		private GameObject _arrowUIObject;
		private bool _liftArrowRemoved;

		public LocalBoardModeHandler() {}

		void OnObjectTapHoldStarted(TappableObject tappableObject)
		{
			// Holds that begin outside local board mode are ignored.
			if (!GameMode.IsActive(typeof(LocalBoardMode)))
			{
				return;
			}

			ShowLiftArrow(() => {
				var listeners = tappableObject.GetComponents<IGameModeListener<EditableItemEditMode>>();
				GameModeManager.Instance.EnableGameMode<EditableItemEditMode>(listeners);

				// after leaving local board edit mode, we always want to show the Shop
				ShopViewController.Present(new ShopViewController(), ViewPresentation.Immediate);
			});
		}

		void OnObjectTapEnded(TappableObject tappableObject)
		{
			if (!GameMode.IsActive(typeof(LocalBoardMode)))
			{
				return;
			}

			// StopAllCoroutines cancels every coroutine on this component, including the pending
			// lift check.
			StopAllCoroutines();
			RemoveLiftArrow();
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			StopAllCoroutines();
			RemoveLiftArrow();
		}

		public void ShowLiftArrow(Action callback)
		{
			// The arrow may be created asynchronously; one that arrives after RemoveLiftArrow ran is
			// removed at once.
			_liftArrowRemoved = false;
			// The arrow is stored only when the loader calls back. If RemoveLiftArrow already ran
			// by then, the flag makes the late arrow destroy itself.
			PrefabLoader.InstantiateOnObject(gameObject, kLiftArrowPrefab, newObj => {
				_arrowUIObject = newObj;
				if (_liftArrowRemoved)
				{
					RemoveLiftArrow();
				}
			});

			StartCoroutine(CheckForSuccessfulLift(callback));
		}

		private IEnumerator CheckForSuccessfulLift(Action callback)
		{
			var arrowWatch = new System.Diagnostics.Stopwatch();
			arrowWatch.Start();

			while (arrowWatch.ElapsedMilliseconds < kTapAndHoldLiftDelayMs)
			{
				yield return new WaitForSeconds(kLiftProgressInterval);
			}

			// The callback runs before the arrow is removed, so edit mode and the shop open while
			// the arrow is still showing.
			callback();
			RemoveLiftArrow();
		}

		private void RemoveLiftArrow()
		{
			// The flag is set even when no arrow exists yet, so an arrow that finishes loading
			// later is still discarded.
			_liftArrowRemoved = true;
			if (_arrowUIObject != null)
			{
				Destroy(_arrowUIObject);
				_arrowUIObject = null;
			}
		}

		public void WillEnterGameMode(){}

		public void DidEnterGameMode(){}

		public void WillReenterGameMode(){}

		public void DidReenterGameMode(){}

		public void WillLeaveGameMode(){}

		public void DidLeaveGameMode(){}

		public bool IsSubscribed { get; set; }

		public void AddHandler(GameObject obj)
		{
			obj.GetOrAddComponent(GetType());
		}
	}
}
