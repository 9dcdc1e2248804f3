/*
 * Displays the discard confirmation for one storage item. Configure copies the name, thumbnail and
 * amount from its controller into the labels and image. The two button handlers pass taps back to
 * that controller, so Configure must run before either of them.
 */
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class StorageDiscardView : MonoBehaviour, IConfigurable<StorageDiscardViewController>
	{
		private StorageDiscardViewController _controller;

		#pragma warning disable 0649
		[SerializeField]
		private Image _itemImage;
		[SerializeField]
		private FontController _titeLabel;
		[SerializeField]
		private FontController _amountLabel;
		#pragma warning restore 0649

		public void Configure(StorageDiscardViewController controller)
		{
			_controller = controller;

			_titeLabel.text = string.Format("{0}", _controller.ItemName);

			_itemImage.AsyncLoadSprite(_controller.Thumbnail);

			_amountLabel.text = string.Format("{0}", _controller.Amount);
		}

		public void OnClosedTapped()
		{
			_controller.OnClosedTapped();
		}

		public void OnDiscardTapped()
		{
			_controller.OnDiscardTapped();
		}
	}
}
