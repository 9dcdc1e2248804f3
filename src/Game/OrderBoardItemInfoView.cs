/*
 * Slider popup showing where a required recipe item comes from, with a cook button. Configure
 * stores the controller and loads the source image and label. Each time the popup starts showing,
 * a coroutine waits _dismissDelay seconds and then asks the controller to hide it. The cook button
 * hands off to the controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class OrderBoardItemInfoViewConfig
	{
		public OrderBoardItemInfoViewController controller;
		public string recipeSourceImageUrl;
		public string recipeSourceLabel;
	}

	public class OrderBoardItemInfoView : MonoBehaviour, IConfigurable<OrderBoardItemInfoViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField] private Image _recipeSourceImage;
		[SerializeField] private FontController _recipeSourceLabel;
		/// <summary>
		/// Seconds from the start of the show to the automatic dismiss; set per prefab in the
		/// inspector.
		/// </summary>
		[SerializeField] private float _dismissDelay = 3f;
		
		private OrderBoardItemInfoViewController _controller;
		
		#region UTILITY METHODS
		private void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}
		
		private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this); 
		}
		#endregion UTILITY METHODS
		
		#region IViewShowBeginSubscriber Interface
		public void OnViewShowBegin(GameObject view)
		{
			// hide after some time
			StartCoroutine(DismissAfterDelay(_dismissDelay));
		}
		
		/// <summary>
		/// Runs on this MonoBehaviour, so it stops if the object is destroyed or deactivated before
		/// the wait ends.
		/// </summary>
		private IEnumerator DismissAfterDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			_controller.DismissSlider();
		}
		#endregion IViewShowBeginSubscriber Interface
		
		#region PUBLIC METHODS
		public void Configure(OrderBoardItemInfoViewConfig config)
		{
			_controller = config.controller;
			_recipeSourceImage.AsyncLoadSprite(config.recipeSourceImageUrl);
			_recipeSourceLabel.text = config.recipeSourceLabel;
		}
		
		public void OnCookButtonPressed()
		{
			_controller.CookRecipe();
		}
		#endregion PUBLIC METHODS
	}
}
