using System;
using System.Linq;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Sits on the HUD and reports, once a frame at most, when the wallet, level or experience it
    /// shows has changed.
    /// </summary>
    public class HUDValueWatcher : MonoBehaviour
    {
        public Action ValuesChanged = delegate { };

        private int[] _lastValues = new int[0];

        private void Update()
        {
            UserInfo user = UserInfo.Instance;
            int[] values = { user.Cash, user.FavorAmount, user.Food, user.Level, user.Experience, AppUserInfo.Instance.SocialPoint };
            if (!values.SequenceEqual(_lastValues))
            {
                _lastValues = values;
                ValuesChanged();
            }
        }
    }
}
