/*
 * Holds six static integer codes, 1000 through 1005, each tagging one source of a buy-all-items
 * change.
 */
namespace Belsavel.Game {

public static class AppBuyAllItemsChangeEventSource {
	public static int EXPANSION = 1000;
	public static int COOKING = 1001;
	public static int MIXING = 1002;
	public static int GROCER_REPAIR = 1003;
	public static int GROCER_UPGRADE = 1004;
	public static int COIN_UPSELL = 1005;
}

}
