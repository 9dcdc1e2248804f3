using Belsavel.GameModes;
using UnityEngine;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// Takes the player's touches on its object. The host's touch calls TapBegan and TapEnded (or
    /// Tap). A touch kept kHoldDelay seconds becomes a hold: the object hears
    /// OnObjectTapHoldStarted(this). On release it hears OnObjectTapEnded(this), and a tap that was
    /// no hold selects it. Outside the local board mode the messages carry the current mode's name
    /// first ("EditableItemEditModeOnObjectTapEnded").
    /// </summary>
    public class TappableObject : MonoBehaviour
    {
        private const float kHoldDelay = 0.5f;

        private bool _isTouching;
        private float _touchStartTime;

        /// <summary>The current touch has become a hold.</summary>
        public bool IsHolding { get; private set; }

        public void TapBegan()
        {
            _isTouching = true;
            _touchStartTime = Time.time;
            IsHolding = false;
        }

        public void TapEnded()
        {
            if (!_isTouching)
            {
                return;
            }
            _isTouching = false;
            Send("OnObjectTapEnded");
            if (!IsHolding && GameMode.IsActive(typeof(LocalBoardMode)))
            {
                SelectionManager.Instance.SelectObject(gameObject);
            }
            IsHolding = false;
        }

        /// <summary>A quick tap: down and up at once.</summary>
        public void Tap()
        {
            TapBegan();
            TapEnded();
        }

        private void Update()
        {
            if (_isTouching && !IsHolding && Time.time - _touchStartTime >= kHoldDelay)
            {
                IsHolding = true;
                Send("OnObjectTapHoldStarted");
            }
        }

        private void Send(string message)
        {
            gameObject.SendMessage(GameModeManager.Instance.MessagePrefix + message, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
