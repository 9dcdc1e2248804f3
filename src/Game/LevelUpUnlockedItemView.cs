/*
 * Displays one item unlocked by a level-up and forwards its buy button to the owning controller.
 * Configure must run before any buy press, since it stores the controller. A hidden config only
 * asks the controller to hide the parent and leaves the previous text, image and item id in place.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class LevelUpUnlockedItemViewConfig
	{
		public bool isHidden;
		public string itemName;
		public string imageName;
		public bool buyIsShown;
		public int itemId;
		public LevelUpUnlockedItemViewController controller;
	}
	
	public class LevelUpUnlockedItemView : MonoBehaviour, IConfigurable<LevelUpUnlockedItemViewConfig>
	{
		[SerializeField] private Belsavel.UI.FontController _nameText;
		[SerializeField] private Image _itemImage;
		[SerializeField] private Button _buyButton;
		
		private LevelUpUnlockedItemViewController _controller;
		private int _itemId;
		
		#region PUBLIC METHODS
		public void Configure(LevelUpUnlockedItemViewConfig config)
		{
			_controller = config.controller;
			
			if( !config.isHidden )
			{	
				_controller.ShowParent(true);
				_buyButton.gameObject.SetActive(config.buyIsShown);
				_nameText.text = config.itemName;
				_itemImage.AsyncLoadSprite(config.imageName);
				_itemId = config.itemId;
			}
			else
			{
				_controller.ShowParent(false);
			}
		}
		
		/// <summary>
		/// Buy Item when BuyButton is pressed.
		/// </summary>
		public void OnBuyButtonPressed()
		{
			// The id sent is whatever the last non-hidden Configure stored, or 0 if there was
			// none.
			_controller.OnBuyButtonPressed(_itemId);
		}		

		#endregion PUBLIC METHODS
	}
}
