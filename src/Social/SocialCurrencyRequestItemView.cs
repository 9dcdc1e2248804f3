/*
 * One row of the social request list, with a selection toggle and the sender's name, level and
 * profile image. Configure fills the row from a config and keeps the selection delegate and
 * request id. OnToggled uses these to add this request to the shared selection or remove it. Rows
 * are reused, so each Configure call resets every displayed value.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
	public class SocialCurrencyRequestItemViewConfig
	{
		public ISocialSelectionDelegate selectionDelegate;
		public string requestId;
		public string imagePath;
		public string friendName;
		public bool defaultSelected;
		public int senderLevel;
	}

	public class SocialCurrencyRequestItemView : MonoBehaviour, IConfigurable<SocialCurrencyRequestItemViewConfig>, ICollectionViewElement
	{
		public int Index { get; set; }

		[SerializeField]
		private Toggle _selection;
		[SerializeField]
		private Image _friendImage;
		[SerializeField]
		private FontController _friendName;
		[SerializeField]
		private Image _defaultFriendImage;
		[SerializeField]
		private FontController _senderLevel;

		private ISocialSelectionDelegate _selectionDelegate;
		private string _requestId;

        public void Configure(SocialCurrencyRequestItemViewConfig config)
		{
			_selectionDelegate = config.selectionDelegate;
			_requestId = config.requestId;
			// Code sets this state. OnToggled ignores changes that were not touched, so the
			// delegate is not told about it.
			_selection.SetIsOn(config.defaultSelected);
			_friendName.text = config.friendName;
			// A download for the row's earlier friend is stopped. With no image path, the
			// placeholder image is shown and no download is started.
			StopAllCoroutines();
			if(!string.IsNullOrEmpty(config.imagePath))
			{
				StartCoroutine(FacebookHelper.Instance.DownloadProfileImage(config.imagePath, _friendImage, "guide_sam_thumb.png"));
				_friendImage.gameObject.SetActive(true);
				_defaultFriendImage.gameObject.SetActive(false);
			}
			else
			{
				_friendImage.gameObject.SetActive(false);
				_defaultFriendImage.gameObject.SetActive(true);
			}

			_senderLevel.text = config.senderLevel.ToString();
		}

		/// <summary>
		/// Changes only the visible state. The delegate's selection is left as it is.
		/// </summary>
		public void SetToggle(bool toggleOn)
		{
			_selection.SetIsOn(toggleOn);
		}

		public void OnToggled (bool toggleOn)
		{
			// Toggle changes made from code, as in Configure or SetToggle, stop here, so only user
			// taps change the selection.
			if(!_selection.WasTouched())
				return;

			if(toggleOn)
				_selectionDelegate.AddSelectedSocialId(_requestId);
			else
				_selectionDelegate.RemoveSelectedSocialId(_requestId);
		}
	}
}
