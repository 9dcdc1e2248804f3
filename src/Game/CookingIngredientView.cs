/*
 * A config carrier plus the Unity view for one ingredient cell. The view shows the owned and
 * needed counts, tinted by whether the owned count suffices, loads the ingredient image
 * asynchronously, and forwards UI select and deselect events to its controller. Configure must run
 * before any selection event, because the handlers use the stored controller.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.CellBoard;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Belsavel.Game {
/// <summary>
/// Filled by CookingIngredientViewController.Refresh from live storage counts.
/// </summary>
public class CookingIngredientViewConfig {
	public int quantityNeeded;
	public int quantityOwned;
	public string imageName;
	public CookingIngredientViewController controller;
}

public class CookingIngredientView : MonoBehaviour
, ISelectHandler, IDeselectHandler
, IConfigurable<CookingIngredientViewConfig> {
    [SerializeField]
    private FontController _quantityLabel;

    [SerializeField]
    private Image _ingredientImage;

    [SerializeField]
    private Image _selectionMarkImage;

    [SerializeField]
    private Color _sufficientQuantityColor;

    [SerializeField]
    private Color _insufficientQuantityColor;

    private CookingIngredientViewController _controller;
    
    public void Configure(CookingIngredientViewConfig config)
    {
        int quantityNeeded = config.quantityNeeded;
		int quantityOwned = config.quantityOwned;
		string imageName = config.imageName;

        // The localized format receives the owned count first, then the needed count.
        _quantityLabel.text = AppStrings.Instance.StringForKey("PARTS:QUANTITY_NEEDED", quantityOwned, quantityNeeded);

        // Equal counts count as sufficient: owned 3 of 3 gets the sufficient color, while owned 2
        // of 3 gets the insufficient color.
        if (quantityOwned < quantityNeeded)
        {
            _quantityLabel.color = _insufficientQuantityColor;
        }
        else
        {
            _quantityLabel.color = _sufficientQuantityColor;
        }

        _ingredientImage.AsyncLoadSprite(imageName);

        // The selection mark is hidden again on every configure.
        _selectionMarkImage.gameObject.SetActive(false);

        _controller = config.controller;
    }

    #region ISelectHandler implementation

    /// <summary>
    /// Passes this cell's RectTransform; the as-cast yields null if the transform is not a
    /// RectTransform.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        _controller.OnSelect(transform as RectTransform);
    }

    #endregion

    #region IDeselectHandler implementation

    public void OnDeselect(BaseEventData eventData)
    {
        _controller.OnDeselect();
    }

    #endregion
}
}
