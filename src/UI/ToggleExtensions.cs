using System.Collections.Generic;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// Setting a toggle from code without it counting as the player's touch: while SetIsOn runs,
    /// WasTouched answers false to the toggle's listeners.
    /// </summary>
    public static class ToggleExtensions
    {
        private static readonly HashSet<Toggle> s_settingFromCode = new HashSet<Toggle>();

        public static void SetIsOn(this Toggle toggle, bool isOn)
        {
            s_settingFromCode.Add(toggle);
            try
            {
                toggle.isOn = isOn;
            }
            finally
            {
                s_settingFromCode.Remove(toggle);
            }
        }

        /// <summary>True unless the toggle is being changed by SetIsOn.</summary>
        public static bool WasTouched(this Toggle toggle)
        {
            return !s_settingFromCode.Contains(toggle);
        }
    }
}
