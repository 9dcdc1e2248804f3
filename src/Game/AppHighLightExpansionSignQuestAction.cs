/*
 * Handles the quest command that points the player at an expansion sign. It asks the board feature
 * for any active sign, highlights its transform and selects it. With no active sign it returns
 * false and leaves the selection alone.
 */
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.Core;
using Belsavel.QuestActions;
using UnityEngine;

namespace Belsavel.Game
{
	public class AppHighLightExpansionSignQuestAction : IQuestAction
	{
		#region IQuestAction implementation
		
		public bool Perform(string[] commandComponents)
		{
			GameObject expansionSign = BoardExpansionFeature.GetAnyActiveExpansionSign();
			
			if(expansionSign == null)
			{
				return false;
			}
			
			var transAction	= new GameActionHighlightTransform(expansionSign.transform);
			transAction.Execute();
			SelectionManager.Instance.SelectObject(expansionSign);
			
			return true;
		}
		
		public string GetCommand()
		{
			return "highLightExpansionSign";
		}
		
		public QuestActionPriority GetPriority()
		{
			return QuestActionPriority.GameSpecific;
		}
		
		#endregion
	}
}
