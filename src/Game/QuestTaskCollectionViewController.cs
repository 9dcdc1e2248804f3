using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Feeds the selected quest's tasks to the task list. A task's "show me" closes the dialog and
    /// then performs the task's quest action.
    /// </summary>
    public class QuestTaskCollectionViewController : FixedCellCollectionViewController
    {
        private QuestTaskCollectionView _view;
        private QuestViewController _owner;

        public QuestTaskCollectionViewController(QuestTaskCollectionView view, QuestViewController owner)
            : base("QuestTaskCell", new Size(300, 70))
        {
            _view = view;
            _owner = owner;
        }

        public void ReloadData()
        {
            _view.Configure(this);
        }

        public void ShowMe(string action)
        {
            _owner.Dismiss(action);
        }

        public override void OnSetupElement(ICollectionViewElement element)
        {
            ((QuestTaskItemView)element).Configure(_owner.SelectedQuestTasks[element.Index], this);
        }

        public override void OnCleanupElement(ICollectionViewElement element)
        {
            ((QuestTaskItemView)element).Cleanup();
        }

        public override int GetElementsCount()
        {
            return _owner.SelectedQuestTasks.Count;
        }
    }
}
