using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The board's walls and expansion ground, and the board's extent: the squares from the
    /// lowest to the highest cell and wall square, worked out again after ClearBoundingRectCache.
    /// </summary>
    public class BoardModel : Singleton<BoardModel>
    {
        private bool _hasRect;
        private int _minX, _minZ, _maxX, _maxZ;

        public WallFeatureMessage Walls = new WallFeatureMessage();

        public GroundFeatureMessage Ground = new GroundFeatureMessage();

        public void ClearBoundingRectCache()
        {
            _hasRect = false;
        }

        /// <summary>Whether the square lies within the board's extent widened by the margin.</summary>
        public bool Contains(int x, int z, int margin)
        {
            if (!_hasRect)
            {
                _hasRect = true;
                _minX = _minZ = int.MaxValue;
                _maxX = _maxZ = int.MinValue;
                foreach (Cell cell in CellRegistry.Instance.Cells)
                {
                    Grow(cell.CellInfo.BaseCell.x, cell.CellInfo.BaseCell.z);
                }
                foreach (WallMessage wall in Walls.walls)
                {
                    Grow(wall.x, wall.z);
                }
                if (_minX > _maxX)
                {
                    Grow(0, 0);
                }
            }
            return x >= _minX - margin && x <= _maxX + margin && z >= _minZ - margin && z <= _maxZ + margin;
        }

        private void Grow(int x, int z)
        {
            _minX = Mathf.Min(_minX, x);
            _maxX = Mathf.Max(_maxX, x);
            _minZ = Mathf.Min(_minZ, z);
            _maxZ = Mathf.Max(_maxZ, z);
        }
    }
}
