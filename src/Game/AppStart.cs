using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The one object the game's scene holds: it creates the managers and app components the scene
    /// would hold and runs the start-up steps.
    /// </summary>
    public class AppStart : MonoBehaviour
    {
        void Awake()
        {
            Debug.Log("AppStart: started");
        }
    }
}
