using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>A text floating up from a point of the board (a customer's tip), made at the scene's root.</summary>
    public class WorldSpaceFloatingTextViewController
    {
        private readonly string _prefab;
        private readonly Vector3 _worldPosition;
        private readonly string _text;

        public WorldSpaceFloatingTextViewController(string prefab, Vector3 worldPosition, string text)
        {
            _prefab = prefab;
            _worldPosition = worldPosition;
            _text = text;
        }

        public static void Present(WorldSpaceFloatingTextViewController controller)
        {
            PrefabLoader.InstantiateOnObject(null, controller._prefab, instance =>
                instance.GetComponent<FloatingTextView>().Configure(controller._worldPosition, controller._text, null));
        }
    }
}
