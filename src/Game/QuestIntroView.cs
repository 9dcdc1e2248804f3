/*
 * Holds what a quest intro dialog shows and draws it. Configure takes the title, description and
 * guide image from the config and keeps its controller. OnClosePressed hands closing back to that
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Carries the shown text and image along with the controller that closes the dialog. The view
    /// reads each field once, in Configure.
    /// </summary>
    public class QuestIntroViewConfig
    {
        public string title;
        public string guideImage;
        public string description;
        public QuestIntroViewController controller;
    }

    public class QuestIntroView : MonoBehaviour, IConfigurable<QuestIntroViewConfig>
    {
        private QuestIntroViewController _controller;

        [SerializeField]
        private Image _guideImage;

        [SerializeField]
        private FontController _questTitleLabel;

        [SerializeField]
        private FontController _questDescriptionLabel;

        public void Configure(QuestIntroViewConfig config)
        {
            _controller = config.controller;
            _guideImage.AsyncLoadSprite(config.guideImage);
            _questTitleLabel.text = config.title;
            _questDescriptionLabel.text = config.description;
        }

        /// <summary>
        /// Nothing in this class hooks this to a button. It relies on Configure having stored the
        /// controller.
        /// </summary>
        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }
    }
}
