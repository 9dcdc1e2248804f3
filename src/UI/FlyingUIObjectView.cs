/*
 * Configure puts the icon at the start transform and stores the route, timing and callback. Update
 * then adds up elapsed time, holds still during the delay, and moves the icon between the two
 * transforms' current positions, so a target that moves is still reached. At the end of the path
 * it destroys itself and calls the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// The flying icon ("OrderBoardFlyingRewardView"): waits at the start for the delay, moves to
    /// the target over the duration, then removes itself and calls back. A count above one is shown.
    /// </summary>
    public class FlyingUIObjectView : MonoBehaviour
    {
        [SerializeField]
        private Image _image;
        [SerializeField]
        private FontController _countLabel;

        private Transform _from;
        private Transform _to;
        private float _duration;
        private float _delay;
        private float _elapsed;
        private Action _onComplete;

        public void Configure(string sprite, int count, Transform from, Transform to, float duration, float delay, Action onComplete)
        {
            _image.AsyncLoadSprite(sprite);
            // The count label is shown only for counts above one, though its text is set either
            // way.
            _countLabel.gameObject.SetActive(count > 1);
            _countLabel.text = count.ToString();
            _from = from;
            _to = to;
            _duration = duration;
            _delay = delay;
            _elapsed = 0f;
            _onComplete = onComplete;
            transform.position = from.position;
        }

        private void Update()
        {
            // Nothing moves until Configure has set the callback, nor after the callback has run.
            if (_onComplete == null)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed < _delay)
            {
                return;
            }
            // Example: with delay 0.5 and duration 2, an elapsed time of 1.5 gives progress 0.5. A
            // zero or negative duration jumps straight to the end, and Lerp clamps any progress
            // above one.
            float progress = _duration > 0f ? (_elapsed - _delay) / _duration : 1f;
            transform.position = Vector3.Lerp(_from.position, _to.position, progress);
            if (progress >= 1f)
            {
                // The callback is cleared before it runs so that it runs once; Destroy only takes
                // effect at the end of the frame, so the callback can still see this object.
                Action onComplete = _onComplete;
                _onComplete = null;
                Destroy(gameObject);
                onComplete();
            }
        }
    }
}
