/*
 * Places a highlight arrow each frame. Show records the target, offset and timing, places the
 * arrow at once, and sets its own removal time, and Update repeats the same placement. An attached
 * arrow follows its target, and a detached one stays at the point taken when it was shown.
 */
using UnityEngine;

namespace Belsavel.Actions
{
    /// <summary>The arrow of a highlight: slides in, follows or stays, bobs, and goes after its time.</summary>
    public class HighlightArrow : MonoBehaviour
    {
        private const float kSlideHeight = 2f;
        private const float kBounceHeight = 0.25f;
        private const float kBounceSpeed = 6f;

        private Transform _target;
        private Vector3 _offset;
        private Vector3 _place;
        private float _translationTime;
        private bool _bounce;
        private float _startTime;

        /// <summary>lifetime 0 keeps the arrow until it is taken away.</summary>
        public void Show(Transform target, Vector3 offset, bool attachToTarget, float translationTime, bool bounce, float lifetime)
        {
            _target = attachToTarget ? target : null;
            _offset = offset;
            _place = target.position + offset;
            _translationTime = translationTime;
            _bounce = bounce;
            _startTime = Time.time;
            if (attachToTarget)
            {
                transform.SetParent(target, false);
            }
            Place();
            if (lifetime > 0f)
            {
                Destroy(gameObject, lifetime);
            }
        }

        private void Update()
        {
            Place();
        }

        private void Place()
        {
            Vector3 place = _target != null ? _target.position + _offset : _place;
            float elapsed = Time.time - _startTime;
            // The arrow starts kSlideHeight above its place and drops to it linearly. With
            // translationTime 1, at elapsed 0.5 it is 2 × (1 − 0.5) = 1 unit up, and from 1 s on
            // it is 0.
            float slide = _translationTime > 0f ? kSlideHeight * (1f - Mathf.Clamp01(elapsed / _translationTime)) : 0f;
            // The bob uses the absolute sine, so the arrow only rises above its place, between 0
            // and 0.25, and never dips below it.
            float bob = _bounce ? kBounceHeight * Mathf.Abs(Mathf.Sin(elapsed * kBounceSpeed)) : 0f;
            transform.position = place + Vector3.up * (slide + bob);
        }
    }
}
