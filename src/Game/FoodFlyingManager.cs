using System;
using Belsavel.CellBoard;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Belsavel.Game
{
    /// <summary>
    /// Flies a dish from where it was cooked to a cell's food anchor: giving the dish's item id
    /// makes its model at the start point, each frame moves it on (over an arc when asked), and
    /// FoodFlyingComplete tells when it lands.
    /// </summary>
    public class FoodFlyingManager
    {
        private const float kFlightDuration = 1f;
        private const float kArcHeight = 2f;

        public static event Action<FoodFlyingManager> FoodFlyingComplete = delegate {};

        public Transform _foodAnchor;
        public Vector3 _foodAnimationStartPoint;
        public float _foodAnimationTime;
        public Object _food;

        private readonly ItemInstantiator _instantiator;
        private readonly bool _arc;
        private GameObject _flying;

        public FoodFlyingManager(AppCell cell, ItemInstantiator instantiator, bool arc)
        {
            _foodAnchor = cell.pivot;
            _instantiator = instantiator;
            _arc = arc;
        }

        public int SecondaryItemId
        {
            set
            {
                if (_flying != null)
                {
                    Object.Destroy(_flying);
                }
                _instantiator.InstantiateItem(value, model =>
                {
                    _flying = model;
                    _food = model;
                    model.transform.position = _foodAnimationStartPoint;
                });
            }
        }

        public void UpdateAnimation()
        {
            if (_flying == null)
            {
                return;
            }
            _foodAnimationTime += Time.deltaTime;
            float t = Mathf.Clamp01(_foodAnimationTime / kFlightDuration);
            Vector3 target = _foodAnchor != null ? _foodAnchor.position : _foodAnimationStartPoint;
            Vector3 position = Vector3.Lerp(_foodAnimationStartPoint, target, t);
            if (_arc)
            {
                position += Vector3.up * (kArcHeight * 4f * t * (1f - t));
            }
            _flying.transform.position = position;
            if (t >= 1f)
            {
                _flying = null;
                FoodFlyingComplete(this);
            }
        }
    }
}
