/*
 * Declares an empty component with no fields or behaviour.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
namespace Belsavel.Game
{
	public class StarRatingView : MonoBehaviour
	{
	}
}
