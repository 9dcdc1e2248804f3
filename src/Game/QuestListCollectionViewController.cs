/*
 * Adapts the owner's active quest list to a fixed-cell collection. The count and each cell's quest
 * come from the owner, taps go back to the owner, and the selected row is read from the owner on
 * every cell setup. This class holds no quest state of its own.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Feeds the visible quests to the quest list and selects the tapped one in the dialog.
    /// </summary>
    public class QuestListCollectionViewController : FixedCellCollectionViewController
    {
        private QuestListCollectionView _view;
        private QuestViewController _owner;

        public QuestListCollectionViewController(QuestListCollectionView view, QuestViewController owner)
            : base("QuestListCell", new Size(300, 90))
        {
            _view = view;
            _owner = owner;
        }

        public int SelectedIndex
        {
            get { return _owner.SelectedActiveQuestIndex; }
        }

        public void ReloadData()
        {
            _view.Configure(this);
        }

        public void OnQuestTapped(int index)
        {
            _owner.OnActiveQuestSelected(index);
        }

        /// <summary>
        /// The selected flag compares each cell's Index with the owner's current index. Reloading
        /// after a selection changes therefore moves the mark.
        /// </summary>
        public override void OnSetupElement(ICollectionViewElement element)
        {
            ((QuestListItemView)element).Configure(_owner.ActiveQuests[element.Index], element.Index == SelectedIndex, this);
        }

        public override void OnCleanupElement(ICollectionViewElement element)
        {
            ((QuestListItemView)element).Cleanup();
        }

        public override int GetElementsCount()
        {
            return _owner.ActiveQuests.Count;
        }
    }
}
