/*
 * A component holding one inspector-set Transform reference, with no behaviour.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public class CustomerFoodAnchor : MonoBehaviour
    {
        public Transform foodAnchorTransform;
    }
}
