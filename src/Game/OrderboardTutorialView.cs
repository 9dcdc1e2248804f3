/*
 * Empty MonoBehaviour with no fields or logic of its own.
 */
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class OrderboardTutorialView : MonoBehaviour
	{	
	}
}
