using Belsavel.Quests;

namespace Belsavel.Game
{
    /// <summary>
    /// What an expansion asks its board feature for beyond the shared data source.
    /// </summary>
    public interface IAppExpansionFeatureDatasource
    {
        IQuest QuestForExpansion(int expansionId);
    }
}
