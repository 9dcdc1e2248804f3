/*
 * ReloadData cleans every element, trims or grows the element list to the slot count, then sets up
 * each slot in order; ReloadIndex redoes one slot. Each Element records its prefab name, so a slot
 * is rebuilt only when the provider names a different prefab. Elements are filled in by
 * PrefabLoader's callback, and Setup and Cleanup skip any element whose view is not set.
 * ElementSelector and SpatialHandler are created on first use and both hold this view.
 */
using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Makes one element under itself per index of the data provider, from the prefab the provider
    /// names, and has the subscriber fill and clear them; a wrap provider gets its allocated count of
    /// elements instead, showing the indices from its starting one on, wrapped around. A reload keeps
    /// an element whose prefab is unchanged (cleaned up and set up again). Selection goes through
    /// ElementSelector, scrolling through SpatialHandler; components beside it hear
    /// OnCollectionLayoutComplete.
    /// </summary>
    public class CollectionView : MonoBehaviour, ICollectionView
    {
        /// <summary>
        /// Slot i is kept at sibling index i. With a wrap provider, slot i can show a different
        /// data index.
        /// </summary>
        private readonly List<Element> _elements = new List<Element>();
        private ElementSelector _elementSelector;
        private SpatialHandler _spatialHandler;

        private class Element
        {
            public string Prefab;
            public GameObject Object;
            /// <summary>
            /// Null until the prefab load callback runs, and also when the prefab has no
            /// ICollectionViewElement.
            /// </summary>
            public ICollectionViewElement View;
        }

        /// <summary>
        /// May be null; rows are then laid out without setup or cleanup calls.
        /// </summary>
        public ICollectionElementCallbackSubscriber ElementCallbackSubscriber { private get; set; }

        public ICollectionViewDataProvider DataProvider { private get; set; }

        public ElementSelector ElementSelector
        {
            get { return _elementSelector ?? (_elementSelector = new ElementSelector(this)); }
        }

        public SpatialHandler SpatialHandler
        {
            get { return _spatialHandler ?? (_spatialHandler = new SpatialHandler(this)); }
        }

        internal int ElementCount
        {
            get { return _elements.Count; }
        }

        public void ReloadData()
        {
            // All old elements are cleaned before the data is read again, including those about to
            // be discarded.
            foreach (Element element in _elements)
            {
                Cleanup(element);
            }
            int count = DataProvider == null ? 0 : DataProvider.GetElementsCount();
            ICollectionWrapViewDataProvider wrap = DataProvider as ICollectionWrapViewDataProvider;
            // A wrap provider with 50 items and 7 allocated gives 7 slots. With 0 items it gives 0
            // slots, so the wrap math never runs on an empty range.
            int slots = wrap != null && count > 0 ? wrap.GetAllocatedElementsCount() : count;
            // Removing from the end lets the earlier slots keep their objects.
            while (_elements.Count > slots)
            {
                Discard(_elements[_elements.Count - 1]);
                _elements.RemoveAt(_elements.Count - 1);
            }
            for (int i = 0; i < slots; i++)
            {
                // Example: a starting index of 48 with a count of 50 makes slots 0 to 3 show
                // indices 48, 49, 0 and 1.
                int index = wrap != null ? MathUtils.Wrap(wrap.GetStartingElementIndex() + i, 0, count) : i;
                string prefab = DataProvider.GetElementName(index);
                // Equality holds only when the list is shorter than the slot count, so the new
                // element is appended at slot i.
                if (i == _elements.Count)
                {
                    _elements.Add(Make(prefab));
                }
                else if (_elements[i].Prefab != prefab)
                {
                    Discard(_elements[i]);
                    _elements[i] = Make(prefab);
                }
                // The slot sets the sibling order; the data index goes to the provider and the
                // subscriber.
                Setup(_elements[i], i, index);
            }
            // These calls also happen after an empty reload.
            foreach (ICollectionViewCallbackSubscriber subscriber in GetComponents<ICollectionViewCallbackSubscriber>())
            {
                subscriber.OnCollectionLayoutComplete(this);
            }
        }

        /// <summary>Clears and sets up again the element at the index.</summary>
        public void ReloadIndex(int index)
        {
            if (index < 0 || index >= _elements.Count)
            {
                return;
            }
            Cleanup(_elements[index]);
            // The slot number serves directly as the data index here, with no wrap offset.
            string prefab = DataProvider.GetElementName(index);
            if (_elements[index].Prefab != prefab)
            {
                Discard(_elements[index]);
                _elements[index] = Make(prefab);
            }
            Setup(_elements[index], index, index);
        }

        /// <summary>Gives every selectable element the selector's state.</summary>
        internal void ApplySelection()
        {
            foreach (Element element in _elements)
            {
                ISelectableElement selectable = element.View as ISelectableElement;
                if (selectable != null)
                {
                    // View.Index holds the data index, not the slot.
                    selectable.Selected = ElementSelector.IsSelected(element.View.Index);
                }
            }
        }

        private Element Make(string prefab)
        {
            Element element = new Element { Prefab = prefab };
            // If this callback has not run by the time Setup is called, Setup skips the element.
            PrefabLoader.InstantiateOnObject(gameObject, prefab, instance =>
            {
                element.Object = instance;
                element.View = instance.GetComponent<ICollectionViewElement>();
            });
            return element;
        }

        private void Setup(Element element, int slot, int index)
        {
            if (element.View == null)
            {
                return;
            }
            // The index is set before OnSetupElement so the subscriber reads the right data.
            element.View.Index = index;
            element.Object.transform.SetSiblingIndex(slot);
            Size size = DataProvider.GetElementSize(index);
            ((RectTransform)element.Object.transform).sizeDelta = new Vector2(size.width, size.height);
            if (ElementCallbackSubscriber != null)
            {
                ElementCallbackSubscriber.OnSetupElement(element.View);
            }
            ISelectableElement selectable = element.View as ISelectableElement;
            if (selectable != null)
            {
                // The handler is assigned again on every setup, so a reused element reports to
                // this view's selector.
                selectable.OnElementSelected = ElementSelector.HandleElementSelected;
                selectable.Selected = ElementSelector.IsSelected(index);
            }
        }

        private void Cleanup(Element element)
        {
            if (element.View != null && ElementCallbackSubscriber != null)
            {
                ElementCallbackSubscriber.OnCleanupElement(element.View);
            }
        }

        private static void Discard(Element element)
        {
            if (element.Object != null)
            {
                // Destroy takes effect only at the end of the frame, so the object is deactivated
                // first to hide it at once.
                element.Object.SetActive(false);
                Destroy(element.Object);
            }
        }
    }
}
