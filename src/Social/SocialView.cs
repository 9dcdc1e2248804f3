/*
 * Dialog component of the social screen. It holds the collection view, the execute button label
 * and the select-all toggle, and forwards user actions to an ISocialViewDataSource. Configure must
 * run before the dialog shows, because the show-begin callback asks that data source to present
 * the list.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Social
{
	public class SocialView : MonoBehaviour, IConfigurable<ISocialViewDataSource>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField]
		private SocialItemCollectionView _collectionView;
		[SerializeField]
		private FontController _executeButtonLabel;
		[SerializeField]
		private Button _executeButton;
		[SerializeField]
		private Toggle _selectAllToggle;

		private ISocialViewDataSource _dataSource;

		private void Awake()
		{
            // Subscribing here and unsubscribing in OnDestroy ties the show callback to this
            // object's lifetime.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

        private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		#region Callbacks
        public void OnViewShowBegin(GameObject view)
		{
			_dataSource.PresentCollectionViewController(_collectionView);
		}
		#endregion 

		public void Configure(ISocialViewDataSource dataSource)
		{
			_dataSource = dataSource;
			// The toggle starts on, matching the controller selecting every row when a list is
			// first shown.
			_selectAllToggle.isOn = true;
			_executeButtonLabel.text = _dataSource.ExecuteButtonText;
		}

		public void UpdateSelectAll(bool toggleOn)
		{
			_selectAllToggle.SetIsOn(toggleOn);
		}

		#region UI Button Callbacks

		public void OnClosePressed()
		{
			_dataSource.OnClosePressed();
		}

		public void OnToggle(bool toggleOn)
		{
			// Toggle changes made from code, such as UpdateSelectAll, stop here, so they do not
			// reselect or clear the list.
			if(!_selectAllToggle.WasTouched())
			return;

			_dataSource.OnToggle(toggleOn);
		}

		public void OnExecuteButtonPressed()
		{
		    _dataSource.OnExecuteButtonPressed();
		}

		#endregion

        public void ReloadIndex(int index)
        {
            _collectionView.ReloadIndex(index);
        }
	}
}
