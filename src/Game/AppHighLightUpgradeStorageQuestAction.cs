/*
 * Handles the highLightUpgradeStorage quest command by opening the storage view for the board's
 * default storage cell, presented immediately with the extra flag set; the command components are
 * ignored and the action always reports success.
 */
using Belsavel.UI;
using Belsavel.QuestActions;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public class AppHighLightUpgradeStorageQuestAction : IQuestAction
	{
		public AppHighLightUpgradeStorageQuestAction ()
		{
		}
		
		public bool Perform(string[] commandComponents)
		{
            var cell = BoardStorageManager.Instance.GetDefaultStorageCell();
            var controller = new StorageViewController(cell, true);
            StorageViewController.Present(controller, ViewPresentation.Immediate);
			return true;
		}
		
		public string GetCommand()
		{
			return "highLightUpgradeStorage";
		}
		
		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
	}
}
