using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>The "ProgressBar" prefab: a bar filled by the time passed over the maturity and a countdown.</summary>
    public class ProgressBarView : MonoBehaviour
    {
        [SerializeField]
        private Slider _progressBar;

        [SerializeField]
        private CountdownLabel _timeLeftLabel;

        private long _maturity;

        public void Configure(long timeLeft, long maturity)
        {
            _maturity = maturity;
            ShowProgress(timeLeft);
            _timeLeftLabel.SetupCountdown(timeLeft, ShowProgress);
        }

        private void ShowProgress(long timeLeft)
        {
            _progressBar.value = _maturity > 0 ? 1f - (float)timeLeft / _maturity : 1f;
        }
    }
}
