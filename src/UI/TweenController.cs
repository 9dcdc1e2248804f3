using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Runs a tween over DurationInSeconds on the engine clock, moving the TweenRectTranslationPoints
    /// beside it: looped while Play is true, or once with PlayOneShot, which calls back at the end.
    /// </summary>
    public class TweenController : MonoBehaviour
    {
        [SerializeField]
        private float _durationInSeconds = 1f;

        private bool _playing;
        private bool _loop;
        private float _elapsed;
        private Action _onComplete;

        public float DurationInSeconds
        {
            set { _durationInSeconds = value; }
        }

        /// <summary>True starts a looping play from the start; false stops without a callback.</summary>
        public bool Play
        {
            set
            {
                _playing = value;
                _loop = value;
                _elapsed = 0f;
                _onComplete = null;
            }
        }

        public void PlayOneShot(Action onComplete)
        {
            _playing = true;
            _loop = false;
            _elapsed = 0f;
            _onComplete = onComplete;
            Apply(0f);
        }

        /// <summary>Stops and puts the tween back at its start.</summary>
        public void ResetController()
        {
            _playing = false;
            _elapsed = 0f;
            _onComplete = null;
            Apply(0f);
        }

        private void Update()
        {
            if (!_playing)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed < _durationInSeconds)
            {
                Apply(_elapsed / _durationInSeconds);
                return;
            }
            Apply(1f);
            if (_loop)
            {
                _elapsed = 0f;
                return;
            }
            _playing = false;
            Action onComplete = _onComplete;
            _onComplete = null;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private void Apply(float progress)
        {
            TweenRectTranslationPoints translation = GetComponent<TweenRectTranslationPoints>();
            if (translation != null)
            {
                translation.Apply(progress);
            }
        }
    }
}
