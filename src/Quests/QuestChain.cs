using System;
using System.Collections.Generic;

namespace Belsavel.Quests
{
    /// <summary>
    /// Quests done one after the other; each starts when the one before it completes. The chain's
    /// reward item is its final quest's.
    /// </summary>
    public class QuestChain
    {
        private readonly QuestChainMessage _data;
        private readonly Dictionary<int, IQuest> _quests;

        public QuestChain(QuestChainMessage data, Dictionary<int, IQuest> quests)
        {
            _data = data;
            _quests = quests;
        }

        public int ChainQuestLength
        {
            get { return _data.questIds.Length; }
        }

        public IQuest FinalQuest
        {
            get { return QuestAt(ChainQuestLength - 1); }
        }

        public int ChainRewardItemId
        {
            get { return FinalQuest.GetData().rewardItemId; }
        }

        /// <summary>The quest's place in the chain from 0, or -1 when it is not in it.</summary>
        public int IndexInChainQuest(IQuest quest)
        {
            return Array.IndexOf(_data.questIds, quest.Id);
        }

        public IQuest QuestAt(int index)
        {
            IQuest quest;
            return index >= 0 && index < ChainQuestLength && _quests.TryGetValue(_data.questIds[index], out quest) ? quest : null;
        }

        public IEnumerable<IQuest> Quests
        {
            get
            {
                for (int i = 0; i < ChainQuestLength; i++)
                {
                    IQuest quest = QuestAt(i);
                    if (quest != null)
                    {
                        yield return quest;
                    }
                }
            }
        }
    }
}
