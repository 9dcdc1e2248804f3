/*
 * Unity view for the timed order set popup. It holds serialized references to the currency, guide,
 * reward, featured item and button widgets, and forwards each button press to its
 * ITimedOrderSetDataSource. Configure must run before any button handler, since every handler
 * calls through the stored data source.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using UnityEngine.UI;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class TimedOrderSetView : MonoBehaviour, IConfigurable<ITimedOrderSetDataSource>
	{
		private ITimedOrderSetDataSource _dataSource = null;

		#region Nested Types

		/// <summary>
		/// Marked serializable so that pairs of currency image and amount label can be filled in
		/// through the Unity inspector.
		/// </summary>
		[Serializable]
		private struct CurrencyItem
		{
			public Image currencyImage;
			public FontController amountLabel;
		}

		#endregion Nested Types
		
		#region Serialized fields

		[SerializeField]
		private CurrencyItem[] _currencyItems = null;

		[SerializeField]
		private TimedOrderSetItemCollectionView _itemCollectionView = null;

		//Guide section
		[SerializeField]
		private Image _guideImage = null;
		[SerializeField]
		private FontController _guideBodyLabel = null;

		//Reward section
		[SerializeField]
		private CountdownLabel _countdownLabel = null;
		[SerializeField]
		private Image _rewardImage = null;
		[SerializeField]
		private GameObject _rewardRareTag = null;

		// Featured item bar
		[SerializeField]
		private Image _featuredItemImage = null;
		[SerializeField]
		private Image _featuredItemCostImage = null;
		[SerializeField]
		private Slider _featuredItemBar = null;
		[SerializeField]
		private FontController _featuredItemLabel = null;

		[SerializeField]
		private FontController _buyAllButtonLabel = null;
		[SerializeField]
		private CanvasGroup _sendOrderButton = null;

		#endregion
		
		public void Configure(ITimedOrderSetDataSource dataSource)
		{
			_dataSource = dataSource;
			// Pass the Item Collection to the datasource so it can present its ItemCollectionViewController
			_dataSource.PresentItemCollectionView(_itemCollectionView);
		}
		
		public void OnClosePressed()
		{
			_dataSource.ClosePressed();
		}

		public void OnSeePrizesPressed()
		{
			_dataSource.ShowPrizes();
		}

		public void OnBuyAllPressed()
		{
			_dataSource.BuyAll();
		}

		public void OnSendOrdersPressed()
		{
			_dataSource.SendOrders();
		}

		public void OnUpgradePressed()
		{
			_dataSource.Upgrade();
		}
	}
}
