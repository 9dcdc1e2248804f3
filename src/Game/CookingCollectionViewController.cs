/*
 * Adapts a list of AppCraftMessage for the cooking collection view. It reports the row count,
 * prefab name and fixed row size, and configures each CookingRowView with its craft. Selection
 * state lives in CookingViewController: SelectedCraftIndex is read from it and taps are forwarded
 * to it, so this class keeps no selection copy. Present calls collectionView.Configure, which
 * registers this object as provider and subscriber and then reloads.
 */
using UnityEngine;
using Belsavel.UI;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.Game {
public class CookingCollectionViewController : ICollectionElementDataProvider<AppCraftMessage>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
{
	public CookingCollectionView collectionView;
	public List<AppCraftMessage> craftList;
    public CookingViewController cookingViewController;

    public CookingCollectionViewController(CookingCollectionView inView, List<AppCraftMessage> inCraftList, CookingViewController inController) {
        this.collectionView = inView;
        this.craftList = inCraftList;
        this.cookingViewController = inController;
    }

    public static void Present(CookingCollectionViewController controller) {
        controller.ShowView();
    }

    /// <summary>
    /// Configure both wires the view to this controller and reloads its data.
    /// </summary>
    void ShowView() {
        collectionView.Configure(this);
    }

    void Dismiss() {
    }

    public void Refresh(bool animated = true)
    {
        collectionView.Refresh(animated);
    }

    #region ISelectorController

    /**
     * Need to pass the state back to the recipe
     */ 

    public int SelectedCraftIndex { get { return cookingViewController.SelectedCraftIndex; } }
    
    /// <summary>
    /// The tapped index goes straight to CookingViewController, which then supplies
    /// SelectedCraftIndex back to the view.
    /// </summary>
    public void OnElementSelected(int index)
    {
        cookingViewController.OnCraftTapped(index);
    }
    
    /// <summary>
    /// -1 is forwarded as "no selection", the same value CookingCollectionView checks when
    /// scrolling.
    /// </summary>
    public void DeselectCurrentElement() {
        OnElementSelected(-1);
    }

    public void DismissDialog()
    {
        cookingViewController.DismissDialog();
    }

    /// <summary>
    /// Uses an animated refresh so the list reloads and scrolls back to the selected craft.
    /// </summary>
    public void HandleOnGrocerClosed() {
        collectionView.Refresh(true);
    }

    #endregion

    #region ICollectionElementDataProvider

    /// <summary>
    /// Every element must be a CookingRowView, the component on the prefab named by GetElementName.
    /// Any other element gives null from the as-cast.
    /// </summary>
    public void OnSetupElement(ICollectionViewElement element)
    {
        var cookingRowView = element as CookingRowView;
        cookingRowView.Configure(new CookingRowViewConfig {
            controller = this,
            craftMessage = this.GetElementData(element.Index),
        });
    }

    public void OnCleanupElement(ICollectionViewElement element)
    {
        var cookingRowView = element as CookingRowView;
        cookingRowView.Cleanup();
    }

    /// <summary>
    /// A null list is reported as zero rows.
    /// </summary>
    public int GetElementsCount()
    {
        if (craftList == null) {
            return 0;
        }

        return craftList.Count;
    }

    public string GetElementName(int index)
    {
        return "CookingRecipeCell";
    }

    public string GetStandinName(int index)
    {
        return "----------";
    }

    /// <summary>
    /// Every row is 350 by 110, both as its size and its minimum, with no flexible growth.
    /// </summary>
    public Size GetElementSize(int index)
    {
        return new Size(350, 110);
    }

    public Size GetElementMinSize(int index)
    {
        return new Size(350, 110);
    }

    public int GetElementFlexibleWidth(int index)
    {
        return 0;
    }

    public int GetElementFlexibleHeight(int index)
    {
        return 0;
    }

    /// <summary>
    /// Returns null for a null list or an index past the end. The index must not be negative,
    /// because the List indexer throws for that.
    /// </summary>
    public AppCraftMessage GetElementData(int index)
    {
        if ((craftList == null) || (index >= craftList.Count)) {
            return null;
        }
        return craftList[index];
    }

    #endregion
}
}
