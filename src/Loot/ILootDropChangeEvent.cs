using UnityEngine;

namespace Belsavel.Loot
{
    /// <summary>A change event that can drop loot: where it drops and the prefix of its loot hash.</summary>
    public interface ILootDropChangeEvent
    {
        string LootHashPrefix();

        Vector3 DropPosition();
    }
}
