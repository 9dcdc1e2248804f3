/*
 * Shows the locked-item dialog for one AppItemMessage. Present asks the main view manager to
 * create a "ShopItemLockedDialog" Dialog. The creation callback configures its ShopItemLockedView
 * with this controller and the item, adds Android back handling, and shows the dialog.
 */
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class ShopItemLockedViewConfig
	{
		public ShopItemLockedViewController controller;
		public AppItemMessage itemMessage;
	}

	public class ShopItemLockedViewController
	{
		private ShopItemLockedView _lockedView;
		private AppItemMessage _itemMessage;

		public ShopItemLockedViewController(AppItemMessage itemMessage)
		{
			_itemMessage = itemMessage;
		}

		public static void Present(ShopItemLockedViewController controller)
		{
			controller.ShowView();
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("ShopItemLockedDialog", delegate(Dialog dialog)
			{
				_lockedView = dialog.GetComponent<ShopItemLockedView>();
				_lockedView.Configure(new ShopItemLockedViewConfig{ controller = this, itemMessage = _itemMessage});
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
				dialog.Show();
			});
		}

		public void CloseDialog()
		{
			// Relies on the creation callback having run, since _lockedView is only assigned
			// there.
			_lockedView.GetComponent<Dialog>().Hide();
		}
	}
}
