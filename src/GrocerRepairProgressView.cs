/*
 * Repair progress slider that shows a countdown for a grocer repair. On each countdown update it
 * refreshes the name label, speed-up cost and progress bar from
 * GrocerRepairProgressViewController. When the countdown ends it asks the controller to dismiss,
 * and the speed-up button calls the controller's fertilize action.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Game;
using Belsavel.Core;
using Belsavel.UI;

public class GrocerRepairProgressView : MonoBehaviour, IConfigurable<GrocerRepairProgressViewController>
{
    [SerializeField]
    Slider _progressBar;
    [SerializeField]
    CountdownLabel _progressTimer;
    [SerializeField]
    FontController _speedUpCostLabel;
    [SerializeField]
    FontController _grocerNameLabel;

    GrocerRepairProgressViewController _controller;

    #region IConfigurable

    public void Configure(GrocerRepairProgressViewController data)
    {
        _controller = data;

        // The countdown starts from the controller's TimeLeft at configure time.
        _progressTimer.SetupCountdown(_controller.TimeLeft, UpdateTimeDependentUI, OnCountdownComplete);
    }
        
    void UpdateTimeDependentUI(long timeLeft)
    {
        _grocerNameLabel.text = string.Format(AppSharedStrings.OpeningBuilding, _controller.GrocerName);
        _speedUpCostLabel.text = "" + _controller.ProratedFertilizeCost;
        _progressBar.value = _controller.RepairProgress;
    }

    void OnCountdownComplete()
    {
        _controller.Dismiss();
    }

    #endregion

    #region Callbacks

    public void OnSpeedUpRepairClicked()
    {
        _controller.OnFertilizeRepairClicked();
    }

    #endregion
}
