/*
 * Gives the build's version through one shared instance, read from Unity's Application.version
 * rather than stored here.
 */
using UnityEngine;

namespace Belsavel.Core.Initialization
{
    /// <summary>The build's configuration: its version.</summary>
    public class AppConfig
    {
        private static readonly AppConfig s_instance = new AppConfig();

        public static AppConfig Instance
        {
            get { return s_instance; }
        }

        public string Version
        {
            get { return Application.version; }
        }
    }
}
