/*
 * Runs the slider shown when storage is full. Present queues ShowView, which reuses or creates the
 * slider and binds StorageFullView to this controller. Tapping upgrade hides the slider and opens
 * the storage dialog for the default storage cell. On dismissal the controller leaves the
 * presentation queue, runs the callback given at construction and unsubscribes.
 */
using System;
using Belsavel.UI;
using UnityEngine;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
		public class StorageFullViewController : IViewEventSubscriber, IViewDismissSubscriber
		{
				private ReusableView _reusableSliderView;

				private Action _onDismissAction;

				public StorageFullViewController(Action onDismissAction)
				{
						_onDismissAction = onDismissAction;
				}

				#region Presentation
				public static void Present(StorageFullViewController controller, ViewPresentation type)
				{
						ViewPresentationManager.Instance.Push(controller.ShowView, type);
				}

				private void ShowView()
				{
						ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("StorageFullSlider", delegate (ReusableView reusableView)
						{
								_reusableSliderView = reusableView;
								var storageFullView = reusableView.GetComponent<StorageFullView>();
								storageFullView.Configure(this);

								_reusableSliderView.SubscribeToViewEvents(this);

								_reusableSliderView.Show();
						});
				}

				public void OnViewDismiss(GameObject view)
				{
					ViewPresentationManager.Instance.Remove(ShowView);
					// The callback is invoked without a null check, so the constructor must be
					// given a callback.
					_onDismissAction();
					view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
				}
				#endregion

				public void CloseSlider()
				{
					// The reference is cleared after hiding, so a second CloseSlider call does
					// nothing.
					if(_reusableSliderView != null)
					{
						_reusableSliderView.Hide();
						_reusableSliderView = null;
					}
				}

				public void OnUpgradeTapped()
				{
					CloseSlider();
					ShowStorageView();
				}
				
				private void ShowStorageView()
				{
						StorageCellBehaviour storageBehaviour = BoardStorageManager.Instance.GetDefaultStorageCell();
						StorageViewController storageController = new StorageViewController(storageBehaviour);
						StorageViewController.Present(storageController, ViewPresentation.Immediate);
				}
		}
}
