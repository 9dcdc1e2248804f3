/*
 * Gives the game's OS name from the running platform: the iPhone player reads as "iOS" and every
 * other platform reads as "Android".
 */
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>Facts about the device the game runs on.</summary>
    public class DeviceUtils
    {
        private static readonly DeviceUtils s_instance = new DeviceUtils();

        public static DeviceUtils Instance
        {
            get { return s_instance; }
        }

        public string OSName
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android"; }
        }
    }
}
