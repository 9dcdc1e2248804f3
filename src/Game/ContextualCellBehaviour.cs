/*
 * Attaches to a cell's game object and shows a view controller of a chosen type while that object
 * is selected. AddContextualCellBehaviour adds the component and records the cell behaviour and
 * controller type. The selection manager's callbacks then create and present the controller, or
 * dismiss it. Start covers an object that is already selected when the component is added, and
 * OnDestroy dismisses any controller still shown. Each component holds at most one live controller
 * at a time.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.InputHandling;
using Belsavel.Loot;
using Belsavel.Game;
using Belsavel.Core;
using UnityEngine;
using Belsavel.Loot;
using Belsavel.Core.ChangeEvents;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	public class ContextualCellBehaviour : MonoBehaviour, ISelectionSubscriber
	{
		private MonoBehaviour _cellBehaviour;
		private Type _viewControllerType;
		private IContextualCellViewController _contextualCellViewController;

		/// <summary>
		/// Unity runs Awake inside AddComponent on an active object. This nulling therefore runs
		/// before AddContextualCellBehaviour assigns the fields, not after.
		/// </summary>
		private void Awake()
		{
			_cellBehaviour = null;
			_contextualCellViewController = null;
		}


		private void Start()
		{
			// Start runs after the fields are assigned, so the controller can be built here with a
			// valid type and cell.
			if (Singleton<SelectionManager>.Instance.IsSelected(this.gameObject))
			{
				this.PresentContextualCellView();
			}

		}

		private void OnDestroy() {
			this.DismissContextualCellView();
		}

		public static void AddContextualCellBehaviour<TContextualCellViewController>(MonoBehaviour cellBehaviour) where TContextualCellViewController : IContextualCellViewController
		{

			var contextualCellBehaviour = cellBehaviour.gameObject.AddComponent<ContextualCellBehaviour>();
			contextualCellBehaviour._cellBehaviour = cellBehaviour;
			contextualCellBehaviour._viewControllerType = typeof (TContextualCellViewController);

		}

		public static void RemoveContextualCellBehaviour<TContextualCellViewController>(MonoBehaviour cellBehaviour) where TContextualCellViewController : IContextualCellViewController
		{
			// An object may carry several of these components with different controller types.
			// Only the ones matching the type argument are destroyed.
			var components = cellBehaviour.gameObject.GetComponents(typeof(ContextualCellBehaviour));
			foreach (var component in components)
			{
				var contextualCellBehaviour = (ContextualCellBehaviour)component;
				if (contextualCellBehaviour._viewControllerType == typeof(TContextualCellViewController))
				{
					// Unity destroys the component later in the frame; its OnDestroy then
					// dismisses its controller.
					GameObject.Destroy(contextualCellBehaviour);
				}
			}

		}

		public void OnManagedSelection()
		{
			this.PresentContextualCellView();
		}
		
		public void OnManagedDeselection()
		{
			this.DismissContextualCellView();
		}
		
		public bool IsActive()
		{
			return this.enabled;
		}

		private void PresentContextualCellView()
		{
			// Dismissing first means reselecting does not leave an earlier controller presented.
			DismissContextualCellView();
			// Activator needs a parameterless constructor on the controller type. A new controller
			// is created for every presentation.
			this._contextualCellViewController = (IContextualCellViewController)Activator.CreateInstance(_viewControllerType);
			this._contextualCellViewController.Configure(this._cellBehaviour);
			this._contextualCellViewController.Present();

		}

		private void DismissContextualCellView()
		{
			if (this._contextualCellViewController != null)
			{
				this._contextualCellViewController.Dismiss();
				this._contextualCellViewController = null;
			}
		}

	}
}
