/*
 * Scales the object by a sine wave around the scale it had on waking, and puts that scale back
 * when the component is destroyed.
 */
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Makes the cell breathe (its scale swells and shrinks) until removed.</summary>
    public class CellPulseEffect : MonoBehaviour
    {
        private const float kAmplitude = 0.05f;
        private const float kSpeed = 6f;

        private Vector3 _scale;
        private float _startTime;

        private void Awake()
        {
            _scale = transform.localScale;
            _startTime = Time.time;
        }

        private void Update()
        {
            // The factor runs from 0.95 to 1.05; at kSpeed 6 radians per second one full swell and
            // shrink takes about 1.05 seconds (2π/6).
            transform.localScale = _scale * (1f + kAmplitude * Mathf.Sin((Time.time - _startTime) * kSpeed));
        }

        private void OnDestroy()
        {
            transform.localScale = _scale;
        }
    }
}
