/*
 * Builds one layer mask from layer names through LayerMask.GetMask.
 */
using UnityEngine;

namespace Belsavel.Core
{
    public static class LayerMaskExtensions
    {
        public static LayerMask NamesToMask(params string[] layerNames)
        {
            return LayerMask.GetMask(layerNames);
        }
    }
}
