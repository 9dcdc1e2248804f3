/*
 * Spawns a burst of animated currency icons and tracks them until each one finishes. ShowView
 * instantiates the prefab several times under the parent with staggered start delays. Each view
 * calls back on completion; when the count drops to zero, the parent's canvas group becomes
 * interactable again and the shared static event fires.
 */
using UnityEngine;
using Belsavel.Core;
using System;

namespace Belsavel.Game
{
    public class CurrencyShopAnimatedCoinViewController
    {
        GameObject _parentObject;

        public Vector3 startPosition;
        public Vector3 targetPosition;
        public float duration;
        public bool isFavor;
        public int itemIndex;
        public float animMultiplier;

        static string prefabName = "CurrencyShopAnimatedCoin";
        int animatedViewCount;
        /// <summary>
        /// Static and initialised with an empty delegate, so firing it needs no null check, and
        /// subscribers hear completions from every controller.
        /// </summary>
        public static event Action OnAnimationComplete = delegate { };

        public CurrencyShopAnimatedCoinViewController(GameObject parentObject, bool isGem, float duration, float animMultiplier, Vector3 startPos, Vector3 targetPos, int index)
        {
            _parentObject = parentObject;
            isFavor = isGem;
            this.duration = duration;
            this.animMultiplier = animMultiplier;
            startPosition = startPos;
            targetPosition = targetPos;
            itemIndex = index;
        }

        public static void Present(CurrencyShopAnimatedCoinViewController controller)
        {
            // Replaces the constructor's duration with one based on the index; for example, index
            // 2 gives 0.8 seconds.
            controller.duration = controller.itemIndex * 0.2f + 0.4f;
            controller.ShowView();
        }

        public void ShowView()
        {
            float delay = 0f;
            animatedViewCount = 0;
            // Spawns floor((itemIndex + 4) * animMultiplier) icons, so index 1 with multiplier 1.5
            // gives 7. Each load callback takes the shared captured delay and then adds 0.15, so
            // icons start at 0, 0.15, 0.3 seconds and so on.
            for (int i = 1; i <= (itemIndex + 4) * animMultiplier; i++)
            {
                PrefabLoader.InstantiateOnObject(_parentObject, prefabName, delegate (GameObject obj)
                {
                    CurrencyShopAnimatedCoinView animatedCurrencyView = obj.GetComponent<CurrencyShopAnimatedCoinView>();
                    animatedCurrencyView.Configure(this);
                    animatedCurrencyView.Play(delay);
                    delay += 0.15f;
                    animatedViewCount++;
                });
            }
        }

        public void OnCurrencyAnimationComplete()
        {
            animatedViewCount--;
            if (animatedViewCount == 0)
            {
                // The parent must carry a CanvasGroup, or GetComponent returns null and this line
                // throws.
                _parentObject.GetComponent<CanvasGroup>().interactable = true;
                OnAnimationComplete();
            }
        }
    }
}
