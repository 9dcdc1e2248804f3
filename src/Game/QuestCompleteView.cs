/*
 * Binds the quest-complete dialog to its controller. Configure keeps the controller and sets the
 * title. The controller fills RewardsContainer with reward cells, and the collect button asks the
 * controller to close the dialog.
 */
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The quest-complete dialog: the quest's title, its rewards and the collect button.
    /// </summary>
    public class QuestCompleteView : MonoBehaviour, IConfigurable<QuestCompleteViewController>
    {
        [SerializeField] private FontController _titleLabel;
        [SerializeField] private RectTransform _rewardsContainer;
        [SerializeField] private Button _collectButton;

        private QuestCompleteViewController _controller;

        public RectTransform RewardsContainer
        {
            get { return _rewardsContainer; }
        }

        private void Awake()
        {
            // The listener reads _controller when tapped, so Configure must run before a tap.
            _collectButton.onClick.AddListener(() => _controller.Close());
        }

        public void Configure(QuestCompleteViewController controller)
        {
            _controller = controller;
            _titleLabel.text = controller.QuestTitle;
        }
    }
}
