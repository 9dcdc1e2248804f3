/*
 * Passes taps on the dialog's connect button to the controller that FBLoginViewController hands in
 * while it builds the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The connect button of the Facebook sign-in prompt.
    /// </summary>
    public class FBLoginView : MonoBehaviour, IConfigurable<FBLoginViewController>
    {
        [SerializeField] private Button _connectButton;

        private FBLoginViewController _controller;

        private void Awake()
        {
            // The lambda reads _controller when the button is tapped, not when the listener is
            // added, so Configure can run after Awake.
            _connectButton.onClick.AddListener(() => _controller.Connect());
        }

        public void Configure(FBLoginViewController controller)
        {
            _controller = controller;
        }
    }
}
