using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A progress bar inside a board object (a grocer being built): the "ProgressBar" prefab made
    /// under the host, filling as the time left runs down to zero over the maturity.
    /// </summary>
    public class ProgressBarViewController
    {
        private const string kPrefab = "ProgressBar";

        private readonly GameObject _host;
        private readonly long _endTime;
        private readonly long _maturity;
        private ProgressBarView _view;

        public ProgressBarViewController(GameObject host, long timeLeft, long maturity, object extra = null)
        {
            _host = host;
            _endTime = TimeUtils.Now + timeLeft;
            _maturity = maturity;
        }

        /// <summary>Shows the bar in the host, making its view when there is none.</summary>
        public static void PresentWithViewInObject(ProgressBarViewController controller)
        {
            if (controller._view == null)
            {
                PrefabLoader.InstantiateOnObject(controller._host, kPrefab, instance => controller._view = instance.GetComponent<ProgressBarView>());
            }
            if (controller._view != null)
            {
                controller._view.Configure(controller._endTime - TimeUtils.Now, controller._maturity);
                controller.SetActive(true);
            }
        }

        public void SetActive(bool active)
        {
            if (_view != null)
            {
                _view.gameObject.SetActive(active);
            }
        }
    }
}
