using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// A call-to-action marker on the board; all of them hide while a dialog has the player's
    /// attention and show again after.
    /// </summary>
    public class CTABehaviour : MonoBehaviour
    {
        private static readonly List<CTABehaviour> s_ctas = new List<CTABehaviour>();
        private static bool s_enabled = true;

        private void Awake()
        {
            s_ctas.Add(this);
            gameObject.SetActive(s_enabled);
        }

        private void OnDestroy()
        {
            s_ctas.Remove(this);
        }

        public static void EnableCTAs()
        {
            SetEnabled(true);
        }

        public static void DisableCTAs()
        {
            SetEnabled(false);
        }

        private static void SetEnabled(bool enabled)
        {
            s_enabled = enabled;
            foreach (CTABehaviour cta in s_ctas.ToArray())
            {
                cta.gameObject.SetActive(enabled);
            }
        }
    }
}
