/*
 * Global pause switch for NPC walking: a flag plus two events, each raised only when the flag
 * actually changes.
 */
using System;

namespace Belsavel.CellBoard.NPCs
{
    /// <summary>Stops and restarts all NPC walking (while a dialog is up); listeners hear each change.</summary>
    public static class NPCEventManager
    {
        public static event Action NPCNavigationPaused;
        public static event Action NPCNavigationResumed;

        public static bool IsNavigationPaused { get; private set; }

        public static void PauseNavigation()
        {
            // A repeated pause is ignored, so a second dialog does not fire the event twice; a
            // single resume then clears it.
            if (IsNavigationPaused)
            {
                return;
            }
            IsNavigationPaused = true;
            if (NPCNavigationPaused != null)
            {
                NPCNavigationPaused();
            }
        }

        public static void ResumeNavigation()
        {
            if (!IsNavigationPaused)
            {
                return;
            }
            // The flag is set before the event fires, so listeners that read IsNavigationPaused
            // see the new state.
            IsNavigationPaused = false;
            if (NPCNavigationResumed != null)
            {
                NPCNavigationResumed();
            }
        }
    }
}
