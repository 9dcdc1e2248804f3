/*
 * Wires the accept and close buttons to the controller's Accept and Close. The listeners added in
 * Awake read _controller when clicked, so Configure must run before either button is used.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game.UI
{
    /// <summary>
    /// The yes and later buttons of the reminder prompt.
    /// </summary>
    public class PreAuthorizationView : MonoBehaviour, IConfigurable<PreAuthorizationViewController>
    {
        [SerializeField] private Button _acceptButton;
        [SerializeField] private Button _closeButton;

        private PreAuthorizationViewController _controller;

        private void Awake()
        {
            _acceptButton.onClick.AddListener(() => _controller.Accept());
            _closeButton.onClick.AddListener(() => _controller.Close());
        }

        public void Configure(PreAuthorizationViewController controller)
        {
            _controller = controller;
        }
    }
}
