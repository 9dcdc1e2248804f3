using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>A percentage kept as a float and shown as a whole number.</summary>
    public struct IntPercent
    {
        private readonly float _value;

        public IntPercent(float value)
        {
            _value = value;
        }

        public int RoundedValue
        {
            get { return Mathf.RoundToInt(_value); }
        }
    }
}
