using Belsavel.CellBoard;
using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// A board cell of the game: its build state, and whether its finished build still waits for
    /// the player's tap (the record's needsTap, cleared by a tap on the built cell).
    /// </summary>
    public class AppCell : Cell
    {
        private AppCellMessage Record
        {
            get { return CellInfo as AppCellMessage ?? Singleton<AppBoard>.Instance.GetCellById(CellId); }
        }

        public bool NeedsTap
        {
            get
            {
                AppCellMessage record = Record;
                return record != null && record.needsTap;
            }
        }

        public bool IsBeingBuilt()
        {
            return CellInfo.BaseCell.IsBeingBuilt();
        }

        public bool IsUnderConstruction()
        {
            return CellInfo.BaseCell.IsUnderConstruction();
        }

        /// <summary>Built, and tapped when the build asked for it.</summary>
        public override bool IsFullyBuilt()
        {
            return base.IsFullyBuilt() && !NeedsTap;
        }

        /// <summary>Gives the cell's tap volume the height, standing on the ground.</summary>
        public void SetItemColliderHeight(float height)
        {
            BoxCollider volume = gameObject.GetOrAddComponent<BoxCollider>();
            volume.size = new Vector3(volume.size.x, height, volume.size.z);
            volume.center = new Vector3(volume.center.x, height * 0.5f, volume.center.z);
        }

        private void OnObjectTapEnded(TappableObject tappableObject)
        {
            if (NeedsTap && CellInfo.BaseCell.IsReady())
            {
                Record.needsTap = false;
            }
        }
    }
}
