using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A part of a build or upgrade: its picture (an item's, or the currency icon), held over
    /// needed, and a check once it is all there.
    /// </summary>
    public class PartsNeededItemView : MonoBehaviour, IConfigurable<ConstructablePart>
    {
        [SerializeField] private Image _image;
        [SerializeField] private FontController _quantityLabel;
        [SerializeField] private GameObject _completeMark;

        public void Configure(ConstructablePart part)
        {
            _image.AsyncLoadSprite(Thumbnail(part));
            _quantityLabel.text = AppStrings.Instance.StringForKey("PARTS:QUANTITY_NEEDED", part.Progress, part.Target);
            _completeMark.SetActive(part.Missing == 0);
        }

        private static string Thumbnail(ConstructablePart part)
        {
            if (!part.IsCurrencyPart)
            {
                return AppItemList.Instance.LoadById(part.PartId).CellBoardItem.thumbnail;
            }
            switch (part.CurrencyType)
            {
                case CurrencyManager.CurrencyType.CASH:
                    return "icon_coin_small.png";
                case CurrencyManager.CurrencyType.FAVORPOINTS:
                    return "icon_gem_small.png";
                default:
                    return "icon_food_small.png";
            }
        }
    }
}
