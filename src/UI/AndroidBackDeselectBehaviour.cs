using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>Marks a contextual slider that the Android back button closes by deselecting its cell.</summary>
    public class AndroidBackDeselectBehaviour : MonoBehaviour
    {
    }
}
