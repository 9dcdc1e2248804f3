/*
 * Its craft-start handler shows the notification pre-authorization prompt when every appliance
 * cell is crafting. It does this at most once, using a player prefs flag to remember that the
 * prompt was shown.
 */
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Game;
using Belsavel.Game.UI;
using Belsavel.UI;
using Belsavel.JalneLio;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppliancePreAuthNotificationPrompt : MonoBehaviour
    {
        const string kTrackViewNameAppliancesFull = "PreAuthAppliancesFull";
        const string kTrackStatus = "view";

        private AppPreAuthNotificationPromptHelper _promptHelper = new AppPreAuthNotificationPromptHelper();

        void Start() {
            DestroySelf();
        }

        private void OnDestroy() {
            // Removes the craft-start handler so the static event keeps no reference to this
            // destroyed component.
            CraftModel.OnCellCraftStarted -= OnApplianceStartCrafting;
        }

        private void DestroySelf() {
            Destroy(this);
        }

        private void OnApplianceStartCrafting(ulong cellId, int craftId) {
            if (ShouldShowPreAuthNotificationPrompt()) {
                // Tracking, the shown flag and self-destruction happen only when the helper
                // actually presented the prompt.
                if (_promptHelper.PromptPreAuthWithSettings(() => { })) {
                    _promptHelper.LogTrackEvent(kTrackViewNameAppliancesFull, kTrackStatus);
                    SetShownPreAuthPromptWithApplianceTrigger();
                    DestroySelf();
                }
            }
        }

        private bool ShouldShowPreAuthNotificationPrompt() {
            if (HasShownPreAuthPromptWithApplianceTrigger()) {
                return false;
            }

            // Counts cells with a nonzero craftId. The prompt is due only when that count equals
            // the number of cells, so 3 of 3 busy passes and 2 of 3 does not. With no appliance
            // cells, both counts are 0 and the check passes.
            int craftingCount = 0;
            AppCellMessage[] appliances = Singleton<AppBoard>.Instance.GetApplianceCells();
            for(int i = 0; i < appliances.Length; i++){
               if(appliances[i].BaseCell.craftId != 0){
                    craftingCount++;
               }
            }

            return craftingCount == appliances.Length;
        }

        public bool HasShownPreAuthPromptWithApplianceTrigger() {
            return PlayerPrefsX.GetBool("HasShownPreAuthPromptWithApplianceTrigger");
        }

        private void SetShownPreAuthPromptWithApplianceTrigger() {
            PlayerPrefsX.SetBool("HasShownPreAuthPromptWithApplianceTrigger", true);
        }
    }
}
