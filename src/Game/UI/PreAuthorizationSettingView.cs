/*
 * Forwards the enable button to its controller. The listener added in Awake reads the controller
 * when clicked, so Configure must run before the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game.UI
{
    /// <summary>
    /// The turn-on button of the reminder settings dialog.
    /// </summary>
    public class PreAuthorizationSettingView : MonoBehaviour, IConfigurable<PreAuthorizationSettingViewController>
    {
        [SerializeField] private Button _enableButton;

        private PreAuthorizationSettingViewController _controller;

        private void Awake()
        {
            _enableButton.onClick.AddListener(() => _controller.EnableNotifications());
        }

        public void Configure(PreAuthorizationSettingViewController controller)
        {
            _controller = controller;
        }
    }
}
