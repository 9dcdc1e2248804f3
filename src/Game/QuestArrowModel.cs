using System;
using Belsavel.Quests;

namespace Belsavel.Game
{
    /// <summary>
    /// Which quest arrow the HUD plays: new after a quest starts, in progress after a task
    /// advances, none once the quest log is opened or the arrow has played.
    /// </summary>
    public class QuestArrowModel
    {
        public enum QuestStatus
        {
            None,
            HasNew,
            InProgress
        }

        public event Action StatusChanged = delegate { };

        public QuestArrowModel()
        {
            QuestManager.OnQuestStarted += OnQuestStarted;
            QuestManager.OnQuestTaskProgress += OnQuestTaskProgress;
        }

        public QuestStatus Status { get; private set; }

        public bool ShouldShowArrow
        {
            get { return Status != QuestStatus.None; }
        }

        public void Clear()
        {
            SetStatus(QuestStatus.None);
        }

        private void OnQuestStarted(IQuest quest)
        {
            SetStatus(QuestStatus.HasNew);
        }

        /// <summary>
        /// A new quest not yet looked at outranks progress on another one.
        /// </summary>
        private void OnQuestTaskProgress(IQuestTask task)
        {
            if (Status != QuestStatus.HasNew)
            {
                SetStatus(QuestStatus.InProgress);
            }
        }

        private void SetStatus(QuestStatus status)
        {
            Status = status;
            StatusChanged();
        }
    }
}
