/*
 * Fills the purchase confirmation dialog: loads the item image asynchronously and writes the
 * purchased amount into either a favor or a currency confirmation string.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class CurrencyShopConfirmationViewConfig
    {
        public string itemImagePath;
        public int itemAmount;
        public bool isFavor;
    }

    public class CurrencyShopConfirmationView : MonoBehaviour, IConfigurable<CurrencyShopConfirmationViewConfig>
    {
        [SerializeField]
        Image _itemImage;
        [SerializeField]
        FontController _itemPurchased;

        public void Configure(CurrencyShopConfirmationViewConfig config)
        {
            _itemImage.AsyncLoadSprite(config.itemImagePath);
            // The favor flag picks the format string, and the amount is passed, already converted
            // to text, as its only argument.
            if (config.isFavor)
            {
                _itemPurchased.text = string.Format(AppSharedStrings.CurrencyPurchaseFavorAmountConfirmation, config.itemAmount.ToString());
            }
            else
            {
                _itemPurchased.text = string.Format(AppSharedStrings.CurrencyPurchaseCurrencyAmountConfirmation, config.itemAmount.ToString());
            }
        }
    }
}
