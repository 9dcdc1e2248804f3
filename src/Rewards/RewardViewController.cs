/*
 * Pooled controller for one reward cell: Present loads the prefab under the parent asynchronously,
 * keeps its RewardView and fills it from the reward. Refresh redraws the cell after Reward is
 * replaced, and Dismiss destroys it. Until the prefab arrives, Refresh does nothing and the
 * transform is null.
 */
using Belsavel.Core;
using Belsavel.Rewards.Visuals;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Rewards
{
    /// <summary>
    /// One pooled reward cell: the prefab made under the parent, showing the reward's icon and
    /// amount.
    /// </summary>
    public class RewardViewController : IPoolableViewController
    {
        private readonly GameObject _parent;
        private readonly string _prefabName;
        private IReward _reward;
        private RewardView _view;

        public RewardViewController(GameObject parent, string prefabName, IReward reward)
        {
            _parent = parent;
            _prefabName = prefabName;
            _reward = reward;
        }

        /// <summary>
        /// Setting a new reward does not redraw the cell; call Refresh after it.
        /// </summary>
        public IReward Reward
        {
            set { _reward = value; }
        }

        /// <summary>The cell's transform; null until the prefab is made.</summary>
        public RectTransform RewardViewTransform
        {
            get { return _view == null ? null : _view.GetComponent<RectTransform>(); }
        }

        public void Present()
        {
            PrefabLoader.InstantiateOnObject(_parent, _prefabName, obj =>
            {
                _view = obj.GetComponent<RewardView>();
                // Refresh runs here so the first reward shows as soon as the cell exists.
                Refresh();
            });
        }

        public void Refresh()
        {
            if (_view != null)
            {
                _view.Configure(_reward);
            }
        }

        public void Dismiss()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
                // Clearing the view makes a second Dismiss, or a later Refresh, do nothing.
                _view = null;
            }
        }
    }
}
