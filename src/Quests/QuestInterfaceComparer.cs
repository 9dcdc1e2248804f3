namespace Belsavel.Quests
{
    /// <summary>Quest order: lower priority number first, then lower id.</summary>
    public static class QuestInterfaceComparer
    {
        public static int QuestInterfaceCompare(IQuest a, IQuest b)
        {
            int result = a.GetData().priority.CompareTo(b.GetData().priority);
            return result != 0 ? result : a.Id.CompareTo(b.Id);
        }
    }
}
