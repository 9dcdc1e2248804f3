/*
 * Shows the progress slider for a cell that is cooking: the item name and image, a progress bar, a
 * countdown, and the quick-serve and speed-up buttons. Every value shown is read from the
 * CraftingProgressViewController given to Configure, and the countdown callback re-reads the bar
 * and buttons as time passes.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game{
public class CraftingProgressView : MonoBehaviour, IConfigurable<CraftingProgressViewController>, IViewEventSubscriber, IViewDismissSubscriber {

    [SerializeField]
    FontController     _itemName;

    [SerializeField]
    Image              _itemImage;
    [SerializeField]
    Image              _itemBackgroundImage;

    [SerializeField]
    Button             _quickServeButton;
    [SerializeField]
    Button             _speedUpButton;

    [SerializeField]
    FontController     _quickServeButtonText;
    [SerializeField]
    FontController     _speedUpButtonText;

    [SerializeField]
    Slider             _progressBar;
    [SerializeField]
    CountdownLabel     _progressTimer;

    CraftingProgressViewController _controller;

    /// <summary>
    /// Registers with the required ViewShowHideHelper so that OnViewDismiss is called; OnDestroy
    /// removes the registration.
    /// </summary>
    void Awake()
    {
        this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
    }

    void OnDestroy()
    {
        this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
    }

    public void Configure(CraftingProgressViewController controller)
    {
        _controller = controller;

        _itemName.text = controller.itemName;
        _itemImage.AsyncLoadSprite(controller.itemImageName);
        _itemBackgroundImage.AsyncLoadSprite(controller.itemBackgroundImageName);

        // UpdateTimeDependentUI is passed to the countdown label as its callback.
        _progressTimer.SetupCountdown(_controller.timeLeft, UpdateTimeDependentUI);

        // Fills the bar and buttons right away instead of waiting for the countdown's first
        // callback.
        UpdateTimeDependentUI(0);
    }

    /* IViewDismissSubscriber Callbacks */
    public void OnViewDismiss(GameObject view)
    {
        // Drops the controller reference; the next Configure sets it again.
        _controller = null;
    }

    public void OnQuickServeTapped()
    {
        _controller.OnQuickServeTapped();
    }

    public void OnSpeedUpTapped()
    {
        _controller.OnSpeedUpTapped();
    }

    /// <summary>
    /// The countdown value is ignored, and every field is read again from the controller.
    /// </summary>
    private void UpdateTimeDependentUI(long timeLeft = 0)
    {
        UpdateProgressBar();
        UpdateQuickServeButton();
        UpdateSpeedUpButton();
    }

    private void UpdateQuickServeButton()
    {
        _quickServeButton.interactable  = _controller.QuickServeEnabled;
        _quickServeButtonText.text      = _controller.QuickServeValueText;
    }

    private void UpdateSpeedUpButton()
    {
        _speedUpButton.interactable     = _controller.SpeedUpEnabled;
        _speedUpButtonText.text = _controller.SpeedUpValueText;
    }

    private void UpdateProgressBar()
    {
        _progressBar.value              = _controller.GetProgress();
    }
}
}
