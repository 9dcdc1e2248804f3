/*
 * An initialization step that, as soon as it starts, reports full progress, signals completion and
 * destroys its own game object.
 */
using System;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.Game.UI;
using UnityEngine;
namespace Belsavel.Game
{
    public class StartUpNotificationPrompt : MonoBehaviour, Belsavel.Core.Initialization.IProgressNotifier
    {
        const string kTrackViewNameDefault = "PreAuthDefault";
        const string kTrackStatus = "view";

    	/// <summary>
    	/// Both events start with an empty delegate, so raising them with no subscribers does not
    	/// throw.
    	/// </summary>
    	public event Action<IProgressNotifier, float> ProgressUpdatedEvent = delegate {};
    	
    	public event Action<IProgressNotifier> ProgressCompleteEvent = delegate {};

        private bool HasShownFTUENotificationPrompt()
        {
            return PlayerPrefsX.GetBool("HasShownFTUENotificationPrompt");
        }

        private void ShownFTUENotificationPrompt()
        {
            PlayerPrefsX.SetBool("HasShownFTUENotificationPrompt", true);
        }

        void Start()
        {
            CompleteNotificationPrompt();
        }

        void CompleteNotificationPrompt()
        {
    		// Progress 1 is sent before completion, so listeners see the step as finished first.
    		ProgressUpdatedEvent(this, 1f);
    		ProgressCompleteEvent(this);
            Destroy(gameObject);
        }
    }
}
