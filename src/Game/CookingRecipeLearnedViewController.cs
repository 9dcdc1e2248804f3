/*
 * Resolves the craft learned through a discovery craft id and queues CookingRecipeLearnedDialog
 * through ViewPresentationManager. It also exposes the values the dialog shows. Showing pushes a
 * Hidden HUD state. Dismissal removes that state, removes ShowView from the presentation manager
 * and unsubscribes, so these steps stay paired with the ones in ShowView.
 */
using UnityEngine;
using Belsavel.UI;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.Game {
public class CookingRecipeLearnedViewController : IViewEventSubscriber, IViewDismissSubscriber {
    protected AppCraftMessage _craftMessage;
    private CookingRecipeLearnedView _view;

    public CookingRecipeLearnedViewController(int craftId) {
        // The lookup can yield null, and Present then shows nothing.
        _craftMessage = DiscoveryManager.Instance.CraftLearnedByDiscovery(craftId);
    }

    /// <summary>
    /// Requires the craft to have a product, since ProductItemMessage is null otherwise.
    /// </summary>
    public string RecipeImage
    {
        get
        { 
            return _craftMessage.ProductItemMessage.CellBoardItem.thumbnail;
        }
    }
    
    public string RecipeName
    {
        get
        { 
            return _craftMessage.Name;
        }
    }
    
    public int RecipeIncome
    {
        get
        {
            return _craftMessage.Income;
        }
    }
    
    public int RecipeQuantity
    {
        get
        { 
            return _craftMessage.Yield;
        }
    }
    
    public int RecipeTime
    {
        get {
            return _craftMessage.Maturity;
        }
    }

    /// <summary>
    /// Reads XP directly from the product record, so it also requires a product.
    /// </summary>
    public int RecipeExp
    {
        get {
            return _craftMessage.BaseCraft.product.xp;
        }
    }

    /// <summary>
    /// The ShowView method group is queued here and removed by the same method group in
    /// OnViewDismiss. The two delegates compare equal because they share the same target and
    /// method.
    /// </summary>
    public static void Present(CookingRecipeLearnedViewController controller, ViewPresentation type) {
        if (controller._craftMessage != null) {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }
    }

    void ShowView()
    {
        ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "CookingRecipeLearnedDialog", (Dialog dialog)=>{
            HUDStack.Instance.Push(HUDStack.State.Hidden);

            _view = dialog.GetComponent<CookingRecipeLearnedView>();
            _view.Configure(this);

            dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

            dialog.SubscribeToViewEvents(this);
            dialog.Show();
        });
    }
#region IViewDismissSubscriber implementation

    public void OnViewDismiss(GameObject view) {
        HUDStack.Instance.Remove(HUDStack.State.Hidden);

        ViewPresentationManager.Instance.Remove(ShowView);
        view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }
#endregion

    /// <summary>
    /// Works only after ShowView's creation callback has assigned _view.
    /// </summary>
    public void CloseDialog() {
        _view.GetComponent<Dialog>().Hide();
    }
}
}
