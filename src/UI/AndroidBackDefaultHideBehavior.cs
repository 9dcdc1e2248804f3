using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Marks a view that the Android back button hides.</summary>
    public class AndroidBackDefaultHideBehavior : MonoBehaviour
    {
    }
}
