/*
 * MonoBehaviour for the currency shop dialog. It toggles the coin, gem and error panels, shows the
 * player's coin and gem counts, and exposes HUD and container positions for the purchase
 * animation. Configure must run before the dialog shows: Awake registers with the show/hide
 * helper, and OnViewShowBegin then asks the controller to build cells for the active tab's slot
 * list. Tab and close buttons only forward to the controller, which flips its tab state and calls
 * back into PrepareCurrencyShop.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class CurrencyShopView : MonoBehaviour, IConfigurable<CurrencyShopViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		private CurrencyShopViewController _controller;

		/// <summary>
		/// One slot object per package cell, in display order. The controller treats the last slot
		/// as the special cell.
		/// </summary>
		[SerializeField]
		private List<GameObject> _coinItemViews;

		[SerializeField]
		private List<GameObject> _gemItemViews;

		[SerializeField]
		private FontController _coinHudText;

		[SerializeField]
		private FontController _gemHudText;

		[SerializeField]
		private GameObject _coinHudView;

		[SerializeField]
		private GameObject _gemHudView;

		[SerializeField]
		private GameObject _coinShopView;

		[SerializeField]
		private GameObject _gemShopView;

		[SerializeField]
		private GameObject _errorView;
		
		[SerializeField]
		private GameObject _containerView;

		/// <summary>
		/// Read by the controller when it creates the coin-flight animation after a purchase.
		/// </summary>
		public float purchaseAnimationMultiplier = 1f;

		public float purchaseAnimationDuration = 0.4f;

		private void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		public void Configure(CurrencyShopViewController controller)
		{
			_controller = controller;
			this.PrepareCurrencyShop();
			this.RefreshCurrencyAmounts();
		}

		public void OnViewShowBegin(GameObject view)
		{
			if (_controller.ShowingGems)
			{
				_controller.InitializeItemViews(_gemItemViews);
			}
			else
			{
				_controller.InitializeItemViews(_coinItemViews);
			}
		}

		public void PrepareCurrencyShop()
		{
			if (_controller.ShowingGems)
			{
				PrepareGemShop();
			}
			else
			{
				PrepareCoinShop();
			}
		}

		public void RefreshCurrencyAmounts()
		{
			_coinHudText.text = _controller.GetCashAmount().ToString();
			_gemHudText.text = _controller.GetFavorAmount().ToString();
		}

		public Vector3 CoinHudRectPosition
		{
			// Text position inside the HUD plus the HUD's own position, used as the animation's
			// end point.
			get { return _coinHudText.GetComponent<RectTransform>().transform.localPosition + _coinHudView.GetComponent<RectTransform>().transform.localPosition; }
		}

		public Vector3 GemHudRectPosition
		{
			get { return _gemHudText.GetComponent<RectTransform>().transform.localPosition + _gemHudView.GetComponent<RectTransform>().transform.localPosition; }
		}

		public Vector3 ItemContainerViewPosition
		{
			get { return _containerView.GetComponent<RectTransform>().transform.localPosition; }
		}

		public void ShowError()
		{
			_coinShopView.SetActive(false);
			_gemShopView.SetActive(false);
			_errorView.SetActive(true);
		}

		private void PrepareCoinShop()
		{
			_errorView.SetActive(false);
			_coinShopView.SetActive(true);
			_gemShopView.SetActive(false);
		}

		private void PrepareGemShop()
		{
			_errorView.SetActive(false);
			// When the player's level is too low, no panel is switched and the locked message is
			// shown instead; only the error panel is hidden.
			if (_controller.CanAccessGemShop())
			{
				_coinShopView.SetActive(false);
				_gemShopView.SetActive(true);
				return;
			}
			_controller.ShowGemShopLockedMessage();
		}

		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}

		public void ShowCoinShop()
		{
			_controller.SwitchToCoinShop(_coinItemViews);
		}

		public void ShowGemShop()
		{
			_controller.SwitchToGemShop(_gemItemViews);
		}

		public void ReloadGemShop()
		{
			_controller.ReloadGemShop();
		}
	}
}
