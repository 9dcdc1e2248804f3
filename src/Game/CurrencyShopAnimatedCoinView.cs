/*
 * Animates one coin or gem icon flying from a start position to a target position. Configure
 * copies positions, duration and icon type from the controller and hides the container. Play waits
 * the given delay in a coroutine, reveals the icon and runs the tween once. It then destroys the
 * object and notifies the controller.
 */
using System.Collections;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class CurrencyShopAnimatedCoinView : MonoBehaviour
    {
        [SerializeField]
        GameObject _itemContainer;
        [SerializeField]
        Image _itemCoinImage;
        [SerializeField]
        Image _itemGemImage;

        TweenController _tweenController;
        TweenRectTranslationPoints _tweenRectTranslationPoints;

        CurrencyShopAnimatedCoinViewController _controller;

        /// <summary>
        /// Both tween components come from this same GameObject and must be present before
        /// Configure runs.
        /// </summary>
        void Awake()
        {
            _tweenController = gameObject.GetComponent<TweenController>();
            _tweenRectTranslationPoints = gameObject.GetComponent<TweenRectTranslationPoints>();
        }

        public void Configure(CurrencyShopAnimatedCoinViewController controller)
        {
            _controller = controller;
            _itemCoinImage.gameObject.SetActive(!controller.isFavor);
            _itemGemImage.gameObject.SetActive(controller.isFavor);
            _tweenRectTranslationPoints.StartLocalPosition = controller.startPosition;
            _tweenRectTranslationPoints.TargetLocalPosition = controller.targetPosition;
            _tweenController.DurationInSeconds = controller.duration;
            // Hidden until the delay elapses in PlayWithDelay, so staggered icons do not appear at
            // the start point early.
            _itemContainer.SetActive(false);
        }

        public void Play(float delay)
        {
            StartCoroutine(PlayWithDelay(delay));
        }

        public IEnumerator PlayWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _itemContainer.SetActive(true);
            _tweenController.PlayOneShot(delegate ()
            {
                OnAnimationComplete();
            });
        }

        public void OnAnimationComplete()
        {
            // Unity destroys the object at the end of the frame, so notifying the controller
            // afterwards still runs.
            Destroy(gameObject);
            _controller.OnCurrencyAnimationComplete();
        }
    }
}
