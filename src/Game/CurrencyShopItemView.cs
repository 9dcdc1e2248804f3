/*
 * Displays one currency shop package and forwards its buy action. Configure stores the controller
 * and fills each optional field that is assigned, so prefabs lacking some parts still work.
 * OnBuyButtonPressed passes the press to the stored controller, and SetInteractable toggles all
 * buy buttons together.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class CurrencyShopItemViewConfig
    {
        public int index;
        public int amount;
        public int bonusAmount;
        public string packageName;
        public string cost;
        public string imagePath;
        public bool isBestValue;
        public bool isMostPopular;
        public CurrencyShopItemViewController controller;
    }

    public class CurrencyShopItemView : MonoBehaviour, IConfigurable<CurrencyShopItemViewConfig>
    {
        [SerializeField]
        GameObject _bonusView;
        [SerializeField]
        GameObject _bestValueTagView;
        [SerializeField]
        GameObject _mostPopularTagView;
        [SerializeField]
        Image _itemImage;
        [SerializeField]
        FontController _nameText;
        [SerializeField]
        FontController _amountText;
        [SerializeField]
        FontController _bonusAmountText;
        [SerializeField]
        FontController _costText;
        [SerializeField]
        Button[] _buyButtons;

        CurrencyShopItemViewController _controller;

        public void Configure(CurrencyShopItemViewConfig config)
        {
            // The controller is stored first and unconditionally. OnBuyButtonPressed dereferences
            // it, so Configure must run before any press.
            _controller = config.controller;

            if (_nameText != null)
            {
                _nameText.text = config.packageName;
            }

            if (_amountText != null)
            {
                // Zero or negative amounts show blank text rather than a number.
                _amountText.text = config.amount <= 0 ? string.Empty : config.amount.ToString();
            }

            // The bonus needs both its container and its text. With a bonus of 0 the container is
            // hidden; with a bonus of 50 it is shown, and the text is formatted from the bonus key
            // with 50.
            if (_bonusView != null && _bonusAmountText != null)
            {
                if (config.bonusAmount > 0)
                {
                    _bonusView.SetActive(true);
                    _bonusAmountText.text = AppStrings.Instance.StringForKey("CURRENCY:BONUS_AMOUNT", config.bonusAmount);
                }
                else
                {
                    _bonusView.SetActive(false);
                }
            }

            if (_costText != null)
            {
                _costText.text = config.cost;
            }

            if (_itemImage != null)
            {
                _itemImage.AsyncLoadSprite(config.imagePath);
            }

            // Tags are set on every Configure call, so reusing a view for another package clears
            // tags left from the previous one.
            if (_bestValueTagView != null)
            {
                _bestValueTagView.SetActive(config.isBestValue);
            }

            if (_mostPopularTagView != null)
            {
                _mostPopularTagView.SetActive(config.isMostPopular);
            }
        }

        public void OnBuyButtonPressed()
        {
            _controller.OnBuyButtonPressed();
        }

        public void SetInteractable(bool interactable)
        {
            // A null button array makes this a no-op.
            if (_buyButtons == null)
            {
                return;
            }

            foreach (Button button in _buyButtons)
            {
                button.interactable = interactable;
            }
        }
    }
}
