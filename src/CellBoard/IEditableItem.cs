using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>An item the player can lift, move, turn and place on the board.</summary>
    public interface IEditableItem
    {
        int ItemId { get; }

        Transform ObjectTransform { get; }

        /// <summary>The item's part in the baked board mesh, or null.</summary>
        MeshMergeController MeshMergeController { get; }

        bool IsPlacedInWorld();

        /// <summary>Back to the last committed square and rotation.</summary>
        void ResetPosition();

        void RemoveItem();

        /// <summary>Takes the current square and rotation as the item's own.</summary>
        void CommitPosition();

        /// <summary>Places a new item: from storage, else bought; false when neither can be done.</summary>
        bool AddItem();

        bool CanRotateEditableItem();

        void RotateEditableItem();

        bool IsItemPlacementValid();
    }
}
