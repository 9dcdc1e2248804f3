/*
 * Tutorial action that hides the HUD through HUDViewController when it starts and unhides it when
 * it ends, so the HUD stays hidden for the whole action.
 */
using UnityEngine;

namespace Belsavel.Game.Tutorials.Actions
{
    public class TutorialActionHideHUD : Belsavel.Tutorials.TutorialAction
    {
        private GameObject _hudView;

        public TutorialActionHideHUD()
        {
        }

        public override void OnActionStarted()
        {
            HUDViewController.Hide();
        }

        public override void OnActionEnded()
        {
            HUDViewController.Unhide();
        }
    }
}
