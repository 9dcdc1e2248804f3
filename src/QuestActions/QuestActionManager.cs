using System;
using System.Collections.Generic;
using Belsavel.Game;

namespace Belsavel.QuestActions
{
    /// <summary>
    /// Performs quest actions written as "command arg1 arg2 …" with the action registered for the
    /// command; for a command known twice the GameSpecific action is kept.
    /// </summary>
    public class QuestActionManager : Singleton<QuestActionManager>
    {
        private readonly Dictionary<string, IQuestAction> _actions = new Dictionary<string, IQuestAction>();

        void Awake()
        {
            Register(new HighLightItemInMarketAction());
            Register(new AppHighLightExpansionSignQuestAction());
            Register(new AppHighLightItemQuestAction());
            Register(new AppHighLightItemCategorySubcategoryQuestAction());
            Register(new AppHighLightUpgradeStorageQuestAction());
            Register(new AppHighlightGrocerUpgradeQuestAction());
        }

        private void Register(IQuestAction action)
        {
            IQuestAction known;
            if (!_actions.TryGetValue(action.GetCommand(), out known) || action.GetPriority() < known.GetPriority())
            {
                _actions[action.GetCommand()] = action;
            }
        }

        /// <summary>Runs the action the text names; an unknown command does nothing.</summary>
        public void PerformAction(string action)
        {
            string[] components = action.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            IQuestAction questAction;
            if (components.Length > 0 && _actions.TryGetValue(components[0], out questAction))
            {
                questAction.Perform(components);
            }
        }
    }
}
