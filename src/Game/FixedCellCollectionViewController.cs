/*
 * Answers a collection view's layout questions with the same prefab name and the same size for
 * every index. Subclasses supply the element count and the setup and cleanup of each element.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The data side of a collection view whose cells are all one prefab of one fixed size.
    /// </summary>
    public abstract class FixedCellCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
    {
        /// <summary>
        /// Set once through the subclass's base call, for example GrocerItemCell at 110 by 130.
        /// </summary>
        private readonly string _cellName;
        private readonly Size _cellSize;

        protected FixedCellCollectionViewController(string cellName, Size cellSize)
        {
            _cellName = cellName;
            _cellSize = cellSize;
        }

        public abstract int GetElementsCount();

        public abstract void OnSetupElement(ICollectionViewElement element);

        public abstract void OnCleanupElement(ICollectionViewElement element);

        public string GetElementName(int index)
        {
            return _cellName;
        }

        public string GetStandinName(int index)
        {
            return "-----";
        }

        public Size GetElementSize(int index)
        {
            return _cellSize;
        }

        /// <summary>
        /// Both the preferred and the minimum size are the constructor's size for every index, and
        /// the flexible width and height below are zero.
        /// </summary>
        public Size GetElementMinSize(int index)
        {
            return _cellSize;
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }
    }
}
