/*
 * Shows an item tooltip: the thumbnail is loaded asynchronously, and the name is placed into the
 * localized storage source string.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
public class ItemToolTipViewConfig {
	public string itemName;
	public string itemThumbnail;
}

public class ItemToolTipView : MonoBehaviour, IConfigurable<ItemToolTipViewConfig> {
	[SerializeField] Image _itemImage;
	[SerializeField] FontController _itemLabel;

	public void Configure(ItemToolTipViewConfig config) {
		_itemImage.AsyncLoadSprite(config.itemThumbnail);
		// The item name is the argument that the localized format string is filled with.
		_itemLabel.text = Singleton<AppStrings>.Instance.StringForKey("STORAGE:TOOLTIP:SOURCE", config.itemName);
	}
}
}
