/*
 * Shows one active quest as a list cell. Configure fills the cell and stores the controller. The
 * button listener, added once in Awake, uses that controller to report a tap with this cell's
 * Index. Cleanup drops the controller when the cell is recycled.
 */
using Belsavel.Quests;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One quest of the quest list: giver, title, and whether it is new, expired or done.
    /// </summary>
    public class QuestListItemView : MonoBehaviour, ICollectionViewElement
    {
        [SerializeField] private FontController _titleLabel;
        [SerializeField] private Image _giverImage;
        [SerializeField] private GameObject _newBadge;
        [SerializeField] private GameObject _expiredBadge;
        [SerializeField] private GameObject _completeMark;
        [SerializeField] private GameObject _selectionMark;
        [SerializeField] private Button _button;

        private QuestListCollectionViewController _controller;

        public int Index { get; set; }

        private void Awake()
        {
            // The lambda reads _controller and Index when the tap happens, not when it is added. A
            // reused cell therefore reports whatever row it was last given.
            _button.onClick.AddListener(() => _controller.OnQuestTapped(Index));
        }

        public void Configure(IQuest quest, bool selected, QuestListCollectionViewController controller)
        {
            _controller = controller;
            QuestMessage data = quest.GetData();
            _titleLabel.text = data.title;
            if (data.detailsView != null)
            {
                // The sprite loads asynchronously, and only when the quest has a details view.
                _giverImage.AsyncLoadSprite(data.detailsView.image);
            }
            _newBadge.SetActive(quest.IsNew);
            _expiredBadge.SetActive(quest.IsExpired);
            _completeMark.SetActive(quest.CanComplete());
            _selectionMark.SetActive(selected);
        }

        public void Cleanup()
        {
            _controller = null;
        }
    }
}
