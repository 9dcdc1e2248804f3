using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.Crafting
{
    /// <summary>
    /// A view of the crafts that are released now. The subclass rebuilds its own lists in
    /// ReloadData, which runs at start, when the craft data changes and when a release starts or
    /// ends.
    /// </summary>
    public abstract class FilteredCraftList<TSelf> : Singleton<TSelf> where TSelf : MonoBehaviour
    {
        private int _dataVersion = -1;
        private long _nextReleaseChange;

        protected abstract void ReloadData();

        protected IEnumerable<AppCraftMessage> GetFilteredCraftList()
        {
            return AppCraftList.Instance.Crafts.Where(craft => craft.IsActive);
        }

        void Awake()
        {
            Reload();
        }

        void Update()
        {
            if (_dataVersion != GameContextController.Version(typeof(AppCraftList).Name) || TimeUtils.Now >= _nextReleaseChange)
            {
                Reload();
            }
        }

        private void Reload()
        {
            _dataVersion = GameContextController.Version(typeof(AppCraftList).Name);
            long now = TimeUtils.Now;
            _nextReleaseChange = long.MaxValue;
            foreach (AppCraftMessage craft in AppCraftList.Instance.Crafts)
            {
                // A craft is active from the second after its start until its end.
                foreach (long time in new[] { craft.BaseCraft.releaseStartTime + 1, craft.BaseCraft.releaseEndTime })
                {
                    if (time > now && time < _nextReleaseChange)
                    {
                        _nextReleaseChange = time;
                    }
                }
            }
            ReloadData();
        }
    }
}
