/*
 * Binds an expired-quest dialog to its display data. The controller passes in a config that
 * carries the controller itself, the guide image path, the title and the description, and the
 * close button routes back to that controller.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class QuestExpiredViewConfig
    {
        public QuestExpiredViewController controller;
        public string guideImage;
        public string title;
        public string description;
    }

    public class QuestExpiredView : MonoBehaviour, IConfigurable<QuestExpiredViewConfig>
    {
        private QuestExpiredViewController _controller;

        /// <summary>
        /// These serialized references are filled in the Unity inspector, and Configure
        /// dereferences all three.
        /// </summary>
        [SerializeField] private Image _questExpiredGuideImage = null;
        [SerializeField] private FontController _questExpiredTitle = null;
        [SerializeField] private FontController _questExpiredDescription = null;

        public void Configure(QuestExpiredViewConfig config)
        {
            _controller = config.controller;
            _questExpiredGuideImage.AsyncLoadSprite(config.guideImage);
            _questExpiredTitle.text = config.title;
            _questExpiredDescription.text = config.description;
        }

        public void OnClosePressed()
        {
            // Configure must have run before the button is pressed, because _controller is only
            // set there.
            _controller.CloseDialog();
        }
    }
}
