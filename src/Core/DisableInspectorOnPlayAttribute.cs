using System;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>Marks a serialized field the inspector shows read-only while the game plays.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisableInspectorOnPlayAttribute : PropertyAttribute
    {
    }
}
