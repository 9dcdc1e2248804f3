using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One task of the selected quest: what to do, progress over target, a check when done, and a
    /// "show me" button while there is something to show.
    /// </summary>
    public class QuestTaskItemView : MonoBehaviour, ICollectionViewElement
    {
        [SerializeField] private FontController _descriptionLabel;
        [SerializeField] private FontController _progressLabel;
        [SerializeField] private GameObject _completeMark;
        [SerializeField] private Button _showMeButton;

        private QuestTaskCollectionViewController _controller;
        private string _action;

        public int Index { get; set; }

        private void Awake()
        {
            _showMeButton.onClick.AddListener(() => _controller.ShowMe(_action));
        }

        public void Configure(IQuestTask task, QuestTaskCollectionViewController controller)
        {
            _controller = controller;
            _action = task.GetData().action;
            _descriptionLabel.text = task.GetData().description;
            _progressLabel.text = AppStrings.Instance.StringForKey("PARTS:QUANTITY_NEEDED", task.GetProgressAsInt(), task.GetTargetAsInt());
            _completeMark.SetActive(task.IsComplete);
            _showMeButton.gameObject.SetActive(!task.IsComplete && !string.IsNullOrEmpty(_action));
        }

        public void Cleanup()
        {
            _controller = null;
        }
    }
}
