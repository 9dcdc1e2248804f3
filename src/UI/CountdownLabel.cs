using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Counts down to a moment on the server clock (TimeUtils.Now): each second the label shows the
    /// time left and onTick is told it; at zero onComplete is called once and the count stops.
    /// </summary>
    [RequireComponent(typeof(FontController))]
    public class CountdownLabel : MonoBehaviour
    {
        private long _endTime;
        private long _shownTimeLeft = -1;
        private bool _running;
        private Func<long, string> _format;
        private Action<long> _onTick;
        private Action _onComplete;

        /// <summary>Shows the time left with the format ("HH:MM:SS" when none is given).</summary>
        public void SetupCountdown(long seconds, Func<long, string> format, Action<long> onTick = null, Action onComplete = null)
        {
            _endTime = TimeUtils.Now + seconds;
            _format = format ?? TimeUtils.FormatTwoDigitDHMSString;
            _onTick = onTick;
            _onComplete = onComplete;
            _running = true;
            ShowTimeLeft(Math.Max(0L, seconds));
        }

        public void SetupCountdown(long seconds, Action<long> onTick, Action onComplete = null)
        {
            SetupCountdown(seconds, null, onTick, onComplete);
        }

        private void Update()
        {
            if (!_running)
            {
                return;
            }
            long timeLeft = Math.Max(0L, _endTime - TimeUtils.Now);
            if (timeLeft != _shownTimeLeft)
            {
                ShowTimeLeft(timeLeft);
                if (_onTick != null)
                {
                    _onTick(timeLeft);
                }
            }
            if (timeLeft == 0)
            {
                _running = false;
                if (_onComplete != null)
                {
                    _onComplete();
                }
            }
        }

        private void ShowTimeLeft(long timeLeft)
        {
            _shownTimeLeft = timeLeft;
            this.GetOrAddComponent<FontController>().text = _format(timeLeft);
        }
    }
}
