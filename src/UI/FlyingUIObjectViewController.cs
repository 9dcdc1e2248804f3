using System;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// An icon that flies, after a delay, from one UI point to another (a reward to its HUD
    /// counter) and then calls back. It is made in the view it starts from, so it goes away with
    /// that view.
    /// </summary>
    public class FlyingUIObjectViewController
    {
        private readonly string _prefab;
        private readonly string _sprite;
        private readonly RectTransform _from;
        private readonly RectTransform _to;
        private readonly float _duration;
        private readonly int _count;
        private readonly float _delay;
        private readonly Action _onComplete;

        public FlyingUIObjectViewController(string prefab, string sprite, RectTransform from, RectTransform to, float duration, int count, float delay, Action onComplete)
        {
            _prefab = prefab;
            _sprite = sprite;
            _from = from;
            _to = to;
            _duration = duration;
            _count = count;
            _delay = delay;
            _onComplete = onComplete;
        }

        public static void Present(FlyingUIObjectViewController controller)
        {
            ReusableView startView = controller._from.GetComponentInParent<ReusableView>();
            GameObject parent = startView != null ? startView.gameObject : ViewManagerRegistry.MainViewManager.gameObject;
            PrefabLoader.InstantiateOnObject(parent, controller._prefab, instance =>
                instance.GetComponent<FlyingUIObjectView>().Configure(controller._sprite, controller._count, controller._from, controller._to,
                                                                      controller._duration, controller._delay, controller._onComplete));
        }
    }
}
