using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.DOTween;

namespace Belsavel.Game
{
	/// <summary>
	/// Holds no fields or behaviour.
	/// </summary>
	public class StarRatingView : MonoBehaviour
	{
	}
}
