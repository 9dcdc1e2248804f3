using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>A wall cell; wall decorations on its square hang on it.</summary>
    public class WallBlock : MonoBehaviour
    {
        private static readonly Dictionary<GameObject, WallBlock> s_hung = new Dictionary<GameObject, WallBlock>();

        /// <summary>
        /// Hangs a decoration cell on the wall block of its square, taking it off the wall it hung
        /// on before; the decoration's parts are told of both.
        /// </summary>
        public static void AttachDecoration(Cell decoration)
        {
            IWallDecoration[] parts = decoration.GetComponents<IWallDecoration>();
            if (parts.Length == 0)
            {
                return;
            }
            WallBlock wall = null;
            foreach (Cell cell in CellRegistry.Instance.Cells)
            {
                if (cell.GetComponent<WallBlock>() != null && cell.CellInfo.BaseCell.x == decoration.CellInfo.BaseCell.x
                    && cell.CellInfo.BaseCell.z == decoration.CellInfo.BaseCell.z)
                {
                    wall = cell.GetComponent<WallBlock>();
                }
            }
            WallBlock old;
            if (s_hung.TryGetValue(decoration.gameObject, out old) && old != wall)
            {
                s_hung.Remove(decoration.gameObject);
                foreach (IWallDecoration part in parts)
                {
                    part.OnDeparentDecoration(old);
                }
            }
            if (wall != null && old != wall)
            {
                s_hung[decoration.gameObject] = wall;
                foreach (IWallDecoration part in parts)
                {
                    part.OnParentDecoration(wall);
                }
            }
        }
    }
}
