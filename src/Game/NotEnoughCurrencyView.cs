/*
 * MonoBehaviour for the not-enough-currency dialog. Configure fills the header and body labels,
 * toggles the multi-option descriptor and keeps the delegate. When the dialog starts showing, it
 * hands its parts container to that delegate to fill with cells. Configure must run first, since
 * OnViewShowBegin and OnClosePressed use the stored delegate.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class NotEnoughCurrencyView : MonoBehaviour, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField]
		private FontController _headerLabel;

		[SerializeField]
		private FontController _requiredActionLabel;

		[SerializeField]
		private RectTransform _partsContainer;

		[SerializeField]
		private GameObject _multiOptionDescriptor;

		private INotEnoughCurrencyDelegate _notEnoughCurrencyDelegate;

		public float purchaseAnimationMultiplier = 0.5f;

		public float purchaseAnimationDuration = 0.1f;
		
		private void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}
		
		private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}
		
		public void Configure(INotEnoughCurrencyDataSource dataSource)
		{
			_headerLabel.text = dataSource.HeaderText;
			_requiredActionLabel.text = dataSource.RequiredActionText;
			_notEnoughCurrencyDelegate = dataSource.NotEnoughCurrencyDelegate;
			_multiOptionDescriptor.SetActive(dataSource.ShouldShowMultiOptionDescriptor);
		}

		public void OnViewShowBegin(GameObject view)
		{
			_notEnoughCurrencyDelegate.InitializeItemViews(_partsContainer);
		}

		public void OnClosePressed()
		{
			_notEnoughCurrencyDelegate.OnClosePressed();
		}
	}
}
