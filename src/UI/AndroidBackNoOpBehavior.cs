using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Marks a view on which the Android back button does nothing.</summary>
    public class AndroidBackNoOpBehavior : MonoBehaviour
    {
    }
}
