/*
 * A selectable friend row showing a name and profile image. Configure stores the delegate and
 * friend id used by OnToggled. A user tap adds the friend to the delegate's selection or removes
 * it, and an add the delegate refuses turns the toggle back off.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
	public class SocialFriendItemViewConfig
	{
		public ISocialSelectionDelegate selectionDelegate;
		public string friendId;
		public string imagePath;
		public string friendName;
		public bool defaultSelected;
	}

	public class SocialFriendItemView : MonoBehaviour, IConfigurable<SocialFriendItemViewConfig>, ICollectionViewElement
	{
		public int Index { get; set; }

		[SerializeField]
		private Toggle _selection;
		[SerializeField]
		private Image _friendImage;
		[SerializeField]
		private FontController _friendName;

		private ISocialSelectionDelegate _selectionDelegate;
		private string _friendId;

        public void Configure(SocialFriendItemViewConfig config)
		{
			_selectionDelegate = config.selectionDelegate;
			_friendId = config.friendId;
			_selection.SetIsOn(config.defaultSelected);
			_friendName.text = config.friendName;
			// A download for the row's earlier friend is stopped first.
			StopAllCoroutines();
			// The download starts whatever the image path is, and the named fallback image is
			// passed along.
			StartCoroutine(FacebookHelper.Instance.DownloadProfileImage(config.imagePath, _friendImage, "guide_sam_thumb.png"));
		}

		public void CleanUp()
		{
		}

		public void OnToggled (bool toggleOn)
		{
			// Only touched changes reach the delegate, so the reset below does not cause a second
			// call.
			if(!_selection.WasTouched())
				return;

			if(toggleOn)
			{
				// if add friend fails, reset selection
				if(!_selectionDelegate.AddSelectedSocialId(_friendId))
				{
					_selection.SetIsOn(false);
				}
			}
			else
				_selectionDelegate.RemoveSelectedSocialId(_friendId);
		}
	}
}
