using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Makes the offer cells of a not-enough-currency dialog and closes it.
    /// </summary>
    public interface INotEnoughCurrencyDelegate
    {
        void InitializeItemViews(RectTransform partsContainer);
        void OnClosePressed();
    }
}
