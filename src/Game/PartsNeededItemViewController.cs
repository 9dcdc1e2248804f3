using Belsavel.Core;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// One pooled cell of a parts list: the prefab made under the parent, showing the part and how
    /// much of it the player has.
    /// </summary>
    public class PartsNeededItemViewController : IPoolableViewController
    {
        private GameObject _parent;
        private ConstructablePart _part;
        private string _prefabName;
        private PartsNeededItemView _view;

        public PartsNeededItemViewController(GameObject parent, ConstructablePart part, string prefabName)
        {
            _parent = parent;
            _part = part;
            _prefabName = prefabName;
        }

        public ConstructablePart Part
        {
            set { _part = value; }
        }

        public void Present()
        {
            PrefabLoader.InstantiateOnObject(_parent, _prefabName, obj =>
            {
                _view = obj.GetComponent<PartsNeededItemView>();
                Refresh();
            });
        }

        public void Refresh()
        {
            if (_view != null)
            {
                _view.Configure(_part);
            }
        }

        public void Dismiss()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
                _view = null;
            }
        }
    }
}
