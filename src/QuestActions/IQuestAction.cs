namespace Belsavel.QuestActions
{
    /// <summary>
    /// A quest's "show me" command: GetCommand() names it, and Perform gets the command's words
    /// (the name first, then its arguments).
    /// </summary>
    public interface IQuestAction
    {
        bool Perform(string[] commandComponents);
        string GetCommand();
        QuestActionPriority GetPriority();
    }
}
