/*
 * Awake wires the three buttons to the controller once. Each listener reads _controller at click
 * time, so a press goes to whichever controller Configure set last. Configure writes the title and
 * body and decides which buttons appear and which labels change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>The view of a message dialog ("MessageDialog"); its buttons call the controller.</summary>
    public class MessageView : MonoBehaviour, IConfigurable<MessageViewController>
    {
        [SerializeField]
        private FontController _titleLabel;
        [SerializeField]
        private FontController _bodyLabel;
        [SerializeField]
        private Button _primaryButton;
        [SerializeField]
        private FontController _primaryButtonLabel;
        [SerializeField]
        private Button _secondaryButton;
        [SerializeField]
        private FontController _secondaryButtonLabel;
        [SerializeField]
        private Button _closeButton;

        private MessageViewController _controller;

        private void Awake()
        {
            _primaryButton.onClick.AddListener(() => _controller.OnPrimaryPressed());
            _secondaryButton.onClick.AddListener(() => _controller.OnSecondaryPressed());
            _closeButton.onClick.AddListener(() => _controller.OnClosePressed());
        }

        public void Configure(MessageViewController controller)
        {
            _controller = controller;
            _titleLabel.text = controller.Title;
            _bodyLabel.text = controller.Body;
            // A null button text leaves the label as the prefab has it; this holds for the primary
            // button and the secondary button.
            if (controller.PrimaryButtonText != null)
            {
                _primaryButtonLabel.text = controller.PrimaryButtonText;
            }
            // Example: a controller with a secondary action but no secondary text shows this
            // button with its prefab label.
            _secondaryButton.gameObject.SetActive(controller.HasSecondaryButton);
            if (controller.SecondaryButtonText != null)
            {
                _secondaryButtonLabel.text = controller.SecondaryButtonText;
            }
            _closeButton.gameObject.SetActive(controller.ShowCloseButton);
        }
    }
}
