using System.Collections.Generic;

namespace Belsavel.UI
{
    /// <summary>
    /// The selected indexes of a collection view. A player's selection replaces the others unless
    /// AllowMultiselection; a deselection is refused (the element selected again) unless
    /// AllowDeselection.
    /// </summary>
    public class ElementSelector
    {
        private readonly CollectionView _view;
        private readonly List<int> _selected = new List<int>();

        internal ElementSelector(CollectionView view)
        {
            _view = view;
            AllowDeselection = true;
        }

        public bool AllowDeselection { get; set; }

        public bool AllowMultiselection { get; set; }

        /// <summary>The last selected index, or -1; setting it makes it the only selection.</summary>
        public int SelectedIndex
        {
            get { return _selected.Count > 0 ? _selected[_selected.Count - 1] : -1; }
            set
            {
                _selected.Clear();
                if (value >= 0)
                {
                    _selected.Add(value);
                }
                _view.ApplySelection();
            }
        }

        internal bool IsSelected(int index)
        {
            return _selected.Contains(index);
        }

        internal void HandleElementSelected(ISelectableElement element, bool selected)
        {
            int index = ((ICollectionViewElement)element).Index;
            if (selected)
            {
                if (!AllowMultiselection)
                {
                    _selected.Clear();
                }
                if (!_selected.Contains(index))
                {
                    _selected.Add(index);
                }
            }
            else if (AllowDeselection)
            {
                _selected.Remove(index);
            }
            _view.ApplySelection();
        }
    }
}
