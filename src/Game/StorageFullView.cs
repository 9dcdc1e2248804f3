/*
 * Bridges the storage-full slider's buttons to StorageFullViewController and subscribes to its own
 * view events through ViewShowHideHelper between Awake and OnDestroy. The controller reference is
 * dropped on dismiss, so Configure must run again before the next tap.
 */
using System;
using Belsavel.UI;
using Belsavel.Core; 
using UnityEngine;
using UnityEngine.UI;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
		public class StorageFullView : MonoBehaviour, IConfigurable<StorageFullViewController>, IViewEventSubscriber, IViewDismissSubscriber
		{
				private StorageFullViewController _controller;

				private void Awake()
				{
						this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);	
				}

				private void OnDestroy()
				{
					this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);	
				}

				public void Configure(StorageFullViewController controller)
				{
						_controller = controller;
				}
		
				public void OnViewDismiss(GameObject view)
				{
						_controller = null;
				}

				public void OnUpgradeTapped()
				{
						_controller.OnUpgradeTapped();
				}

				public void OnCloseSlider()
				{
					_controller.CloseSlider();
				}
		}
}
