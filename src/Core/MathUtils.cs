namespace Belsavel.Core
{
    public static class MathUtils
    {
        /// <summary>Wraps value into min..max-1: one past the end is min, one before min is max-1.</summary>
        public static int Wrap(int value, int min, int max)
        {
            int range = max - min;
            if (range <= 0)
            {
                return min;
            }
            int offset = (value - min) % range;
            return min + (offset < 0 ? offset + range : offset);
        }
    }
}
