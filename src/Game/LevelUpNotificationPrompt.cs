/*
 * On a level change, decides whether to show the notification pre-authorization prompt. At most
 * one prompt is shown per session, and resuming from pause starts a new session.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;
using Belsavel.Game.UI;
using Belsavel.JalneLio;
using UnityEngine;

namespace Belsavel.Game
{
    public class LevelUpNotificationPrompt : MonoBehaviour
    {
        const string kTrackViewNamePostTutorial = "PreAuthPostTutorial";
        const string kTrackStatus = "view";

        private bool _newSession = true;
        private AppPreAuthNotificationPromptHelper _promptHelper = new AppPreAuthNotificationPromptHelper();

        void Awake() {
            Destroy (this);
        }

        void OnDestroy() {
            Destroy(this);
        }

        void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) return;
            // Only a resume (pauseStatus false) resets the flag.
            _newSession = true;
        }

        void OnUserLevelChanged(int level) {
            if (ShouldShowNotificationPrompt(level)) {
                if (_promptHelper.PromptPreAuthWithSettings(() => { })) {
                    _promptHelper.LogTrackEvent(kTrackViewNamePostTutorial, kTrackStatus);
                    _newSession = false;
                }
            }
        }

        private bool ShouldShowNotificationPrompt(int userLevel) {
            if (!_newSession) {
                return false;
            }
            
            // A level in the schedule always qualifies. Below the highest scheduled level, no
            // other level does; at or above it, the minimum level decides. With schedule {3, 5, 8}
            // and minimum 10: level 5 gives true, 6 false, 9 false and 12 true. An empty schedule
            // leaves maxLevel at -1, so only the minimum applies.
            int[] levelSchedule = AppConstants.Instance.PreAuthNotificationLevelSchedule;

            int maxLevel = -1;
            for (int i=0; i < levelSchedule.Length; i++) {
                int promptLevel = levelSchedule[i];
                if (userLevel == promptLevel) {
                    return true;
                }

                if (maxLevel < promptLevel) {
                    maxLevel = promptLevel;
                }
            }

            if (userLevel < maxLevel) {
                // Don't compute the skipping levels if the user is below max
                return false;
            }

            return (userLevel >= AppConstants.Instance.PreAuthNotificationMinLevel);
        }
    }
}
