using System;

namespace Belsavel.GameModes
{
    /// <summary>A way the board takes input; one is on at a time (the local board mode by default).</summary>
    public abstract class GameMode
    {
        public static bool IsActive(Type mode)
        {
            return GameModeManager.Instance.CurrentMode == mode;
        }
    }
}
