/*
 * Runs the repair progress slider, which is shown through the "HUDViewManager" view manager for a
 * grocer under repair. Configure must receive the GrocerShopBehaviour before Present, since every
 * data property reads from it. ShowView reuses or creates the slider and shows it. Dismiss hides
 * it; if the slider reference is not set yet, it leaves _shouldDismiss set for the creation
 * callback to act on.
 */
using UnityEngine;

using Belsavel.Game;
using Belsavel.UI;

public class GrocerRepairProgressViewController : IContextualCellViewController, IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber
{
    GrocerShopBehaviour _behavior;
    ReusableView _reusableSliderView;
    /// <summary>
    /// Reset to false at each ShowView. Dismiss sets it, so a dismiss requested before the slider
    /// is ready still hides it.
    /// </summary>
    bool _shouldDismiss;

    #region Data Properties

    public long TimeLeft
    {
        get
        {
            return _behavior.TimeLeft;
        }
    }

    public float RepairProgress
    {
        get
        {
            return _behavior.RepairProgress;
        }
    }

    public int ProratedFertilizeCost
    {
        get
        {
            return _behavior.ProratedFertilizeCost;
        }
    }

    public string GrocerName
    {
        get
        {
            return _behavior.ItemName;
        }
    }

    #endregion

    #region IContextualCellViewController
    public void Present(){
        ShowView();
    }

    void ShowView()
    {            
        _shouldDismiss = false;

        ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("GrocerRepairProgressSlider", (reusableView) =>{
            _reusableSliderView = reusableView;
            GrocerRepairProgressView repairProgressView = _reusableSliderView.GetComponent<GrocerRepairProgressView>();
            repairProgressView.Configure(this);

            _reusableSliderView.GetOrAddComponent<AndroidBackDeselectBehaviour>();

            _reusableSliderView.SubscribeToViewEvents(this);

            _reusableSliderView.Show();

            if (_shouldDismiss)
            {
                // The slider is shown and then hidden at once when Dismiss ran before this
                // callback.
                _reusableSliderView.Hide();
            }
        });            
    }

    #endregion

    #region Callbacks

    public void Dismiss()
    {
        _shouldDismiss = true;
        if (_reusableSliderView != null)
        {
            _reusableSliderView.Hide();
        }
    }

    public void OnFertilizeRepairClicked()
    {
        // The slider is dismissed only when fertilizing reports success.
        if (_behavior.FertilizeRepair())
        {
            Dismiss();
        }
    }

    #endregion

    #region IViewEventSubscriber

    public void OnViewDismiss(GameObject view)
    {
        _reusableSliderView.RemoveComponent<AndroidBackDeselectBehaviour>();
        _reusableSliderView.UnsubscribeToViewEvents(this);

        _reusableSliderView = null;
    }

    #endregion

    #region IConfigurable

    public void Configure(MonoBehaviour data)
    {
        // If the MonoBehaviour is not a GrocerShopBehaviour, this cast throws
        // InvalidCastException.
        _behavior = (GrocerShopBehaviour)data;
    }

    #endregion

}
