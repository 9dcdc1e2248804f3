/*
 * Supplies the text and requirement values for a locked order-board item dialog and manages that
 * dialog's lifetime. Present queues ShowView with the presentation manager. When ShowView runs, it
 * creates the dialog, hides the HUD, configures the view with this controller as its data source
 * and subscribes to its events. OnViewDismiss undoes each of those steps. The expansion properties
 * return fixed values, so only the level requirement depends on the player.
 */
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;

public class OrderBoardLockedViewController : ILockedViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
{
	private GrocerLockedView _view;
	private AppItemMessage _item;

	public OrderBoardLockedViewController( AppItemMessage item )
	{
		_item = item;
	}

	public string ItemName { get { return _item.BaseItem.name; } }

	public string LockedMessageHeader {
		get {
			return _item.OrderBoardItem.LockedMessageHeader;
		}
	}

	public string LockedMessage {
		get {
			return _item.OrderBoardItem.LockedMessageDescription;
		}
	}

	public string GuideName {
		get {
			return _item.OrderBoardItem.GuideName;
		}
	}

	public string GuideThumbnail {
		get {
			return string.Format( "{0}", _item.OrderBoardItem.NpcFullFileName );
		}
	}

	public string GuideJobName {
		get {
			return _item.OrderBoardItem.GuideJob;
		}
	}

	/// <summary>
	/// These four values make the expansion requirement absent and already met, whatever the
	/// player's expansions.
	/// </summary>
	public bool HasExpansionRequirement {
		get {
			return false;
		}
	}

	public int MinExpansion {
		get {
			return 1;
		}
	}

	public int UserExpansionCount {
		get {
			return 1;
		}
	}

	public bool IsExpansionRequirementMet {
		get {
			return true;
		}
	}

	public int MinLevel {
		get {
			return _item.MinLevel;
		}
	}

	public bool IsLevelRequirementMet {
		get {
			// Met when the player's level is at least MinLevel; with MinLevel 5, a level-5 player
			// passes.
			return _item.MinLevel <= Singleton<UserInfo>.Instance.Level;
		}
	}

	public static void Present( OrderBoardLockedViewController controller, ViewPresentation type )
	{
		Singleton<ViewPresentationManager>.Instance.Push( controller.ShowView, type, 0f );
	}

	private void ShowView()
	{
		ViewManagerRegistry.MainViewManager.Create<Dialog>( "GrocerLockedDialog", delegate(Dialog dialog) {
			// The Hidden state pushed here must be removed in OnViewDismiss, or the HUD stays
			// hidden.
			Singleton<HUDStack>.Instance.Push( HUDStack.State.Hidden );
			_view = dialog.GetComponent<GrocerLockedView>();
			_view.Configure( this );
			dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
			dialog.SubscribeToViewEvents( this );
			dialog.Show();
		} );
	}

	public void OnViewDismiss( UnityEngine.GameObject view )
	{
		Singleton<HUDStack>.Instance.Remove( HUDStack.State.Hidden );
		// Removes the queue entry by the same ShowView delegate that Present pushed.
		Singleton<ViewPresentationManager>.Instance.Remove( ShowView );
		view.GetComponent<Dialog>().UnsubscribeToViewEvents( this );
	}

	public void OnCloseDialog()
	{
		// _view is set only inside ShowView's creation callback, so this needs the dialog to have
		// been created first.
		_view.GetComponent<Dialog>().Hide();
	}
}
