using System.Collections.Generic;

namespace Belsavel.Quests
{
    /// <summary>
    /// The quests the quest log lists: the visible ones started and not yet complete or closed
    /// (expired ones included), new ones first, then in quest order. Rebuilt when the quests change.
    /// </summary>
    public class VisibleQuestList : Singleton<VisibleQuestList>
    {
        private List<IQuest> _questList = new List<IQuest>();
        private int _revision = -1;

        public List<IQuest> QuestList
        {
            get
            {
                if (_revision != QuestManager.Instance.Revision)
                {
                    UpdateQuestList();
                }
                return _questList;
            }
        }

        public void UpdateQuestList()
        {
            QuestManager manager = QuestManager.Instance;
            _revision = manager.Revision;
            _questList = manager.ActiveQuests.FindAll(quest => quest.IsVisible);
            SortCurrentQuestList();
        }

        public void SortCurrentQuestList()
        {
            _questList.Sort(Compare);
        }

        private static int Compare(IQuest a, IQuest b)
        {
            if (a.IsNew != b.IsNew)
            {
                return a.IsNew ? -1 : 1;
            }
            return QuestInterfaceComparer.QuestInterfaceCompare(a, b);
        }
    }
}
