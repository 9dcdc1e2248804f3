/*
 * Dialog body for a newly learned recipe. In Start it reads the recipe's image, name, cooking
 * time, serving count, coin reward and XP reward from its controller. Configure must run before
 * Start, otherwise Start throws UnassignedReferenceException; the controller calls it inside the
 * dialog creation callback before Show. Labels are filled once, so later changes to the craft do
 * not update them.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;

namespace Belsavel.Game {
public class CookingRecipeLearnedView : MonoBehaviour, IConfigurable<CookingRecipeLearnedViewController>
{
    private CookingRecipeLearnedViewController _controller;

    [SerializeField]
    private Image  _recipeImage;
    
    [SerializeField]
    private FontController _recipeNameText;
    
    [SerializeField]
    private FontController _cookingTimeText;
    
    [SerializeField]
    private FontController _servingAmountText;

    [SerializeField]
    private FontController _coinRewardText;

    [SerializeField]
    private FontController _expRewardText;
    
    public void Configure(CookingRecipeLearnedViewController controller) {
        _controller = controller;
    }
    
    void Start() {
        if (_controller == null) {
            throw new UnassignedReferenceException();
        }
        _recipeImage.AsyncLoadSprite(_controller.RecipeImage);
        _recipeNameText.text = _controller.RecipeName;
        // The recipe's Maturity is what gets formatted as the cooking time.
        _cookingTimeText.text = TimeUtils.FormatShortTimeString(_controller.RecipeTime);
        _servingAmountText.text = AppStrings.Instance.StringForKey("COUNTER:ITEM_COUNT", _controller.RecipeQuantity);
        _coinRewardText.text = _controller.RecipeIncome.ToString();
        _expRewardText.text = _controller.RecipeExp.ToString();
    }
    
    /// <summary>
    /// Close-button handler; hiding goes through the controller.
    /// </summary>
    public void OnClosePressed() {
        _controller.CloseDialog();
    }
}
}
