using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>The call to action on a loot customer: the player's tap collects its loot where it stands.</summary>
    public class LootCustomerCTA : MonoBehaviour
    {
        private void OnObjectTapEnded(TappableObject tappableObject)
        {
            GetComponent<LootCustomer>().CollectLoot(transform.position);
        }
    }
}
