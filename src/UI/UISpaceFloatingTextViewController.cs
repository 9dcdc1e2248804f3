using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>A text with an icon floating up over the UI (the price of a purchase), made under the main view manager.</summary>
    public class UISpaceFloatingTextViewController
    {
        private readonly string _prefab;
        private readonly Vector3 _position;
        private readonly string _text;
        private readonly string _icon;

        public UISpaceFloatingTextViewController(string prefab, Vector3 position, string text, string icon)
        {
            _prefab = prefab;
            _position = position;
            _text = text;
            _icon = icon;
        }

        public static void Present(UISpaceFloatingTextViewController controller)
        {
            PrefabLoader.InstantiateOnObject(ViewManagerRegistry.MainViewManager.gameObject, controller._prefab, instance =>
                instance.GetComponent<FloatingTextView>().Configure(controller._position, controller._text, controller._icon));
        }
    }
}
