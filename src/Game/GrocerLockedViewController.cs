/*
 * Supplies the locked-grocer dialog with its text and requirement data and runs the dialog's life
 * cycle. Each data property reads straight from the GrocerShopBehaviour given to the constructor,
 * except HasExpansionRequirement, which is derived from MinExpansion. Present queues ShowView with
 * the presentation manager. ShowView builds the dialog, hides the HUD, configures the view and
 * subscribes for view events. OnViewDismiss undoes the HUD push, removes ShowView from the queue
 * and unsubscribes.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.JalneLio;
using Belsavel.Audio;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// Read-only data and a close callback, used by GrocerLockedView.Configure and by its close
    /// button.
    /// </summary>
    public interface ILockedViewDataSource
    {
        string ItemName { get; }
        string GuideThumbnail { get; }
        string GuideName { get; }
        string GuideJobName { get; }
        string LockedMessageHeader { get; }
        string LockedMessage { get; }
        int MinLevel { get; }
        int MinExpansion { get; }
        int UserExpansionCount { get; }
        bool IsLevelRequirementMet { get; }
        bool IsExpansionRequirementMet { get; }
        bool HasExpansionRequirement { get; }
        void OnCloseDialog();
    }

    public class GrocerLockedViewController : ILockedViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
    {
        GrocerLockedView _view;
        GrocerShopBehaviour _behaviour;
        public GrocerLockedViewController(GrocerShopBehaviour behaviour)
        {
            _behaviour = behaviour;
        }

        #region ILockedViewDataSource

        public string ItemName { get { return _behaviour.ItemName; } }
        public string GuideThumbnail { get { return _behaviour.GuideThumbnail; } }
        public string GuideName { get { return _behaviour.GuideName; } }
        public string GuideJobName { get { return _behaviour.GuideJobName; } }
        public string LockedMessageHeader { get { return _behaviour.LockedMessageHeader; } }
        public string LockedMessage { get { return _behaviour.LockedMessage; } }
        public int MinLevel { get { return _behaviour.MinLevel; } }
        public int MinExpansion { get { return _behaviour.MinExpansion; } }
        public int UserExpansionCount { get { return _behaviour.UserExpansionCount; } }
        public bool IsLevelRequirementMet { get { return _behaviour.IsLevelRequirementMet; } }
        public bool IsExpansionRequirementMet { get { return _behaviour.IsExpansionRequirementMet; } }
        /// <summary>
        /// True for any MinExpansion other than 0: a value of 3 gives true, and 0 gives false.
        /// </summary>
        public bool HasExpansionRequirement{ get { return (MinExpansion == 0) ? false : true; } }

        #endregion

        #region IViewController

        public static void Present(GrocerLockedViewController controller, ViewPresentation type)
        {
            // Passes the bound ShowView method; OnViewDismiss removes that same delegate from the
            // manager.
            ViewPresentationManager.Instance.Push(controller.ShowView, type, 0);
        }

        void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerLockedDialog", (dialog) =>
            {
                // The Hidden state is pushed here and removed in OnViewDismiss, so each shown
                // dialog has one push and one remove.
                HUDStack.Instance.Push(HUDStack.State.Hidden);

                _view = dialog.GetComponent<GrocerLockedView>();
                _view.Configure(this);

                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();

                dialog.SubscribeToViewEvents(this);

                dialog.Show();
            });
        }

        #endregion

        #region IViewEventSubscriber

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
            ViewPresentationManager.Instance.Remove(ShowView);

            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Relies on _view, so it works only after ShowView's callback has configured the view.
        /// </summary>
        public void OnCloseDialog()
        {
            _view.GetComponent<Dialog>().Hide();
        }

        #endregion
    }
}
