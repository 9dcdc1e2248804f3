/*
 * A plain holder pairing a bakery shop category id with an item id. Both start at -1 until set,
 * and the class has no serialization attributes.
 */
using UnityEngine;
using Belsavel.Core;
using ProtoBuf;

namespace Belsavel.Game
{
public class AppShopItemMessage
{

	private int _bakeryShopCategoryId     = -1;
	private int _bakeryShopItemId         = -1;

	public AppShopItemMessage()
	{
	}

	public int BakeryShopCategoryId { get { return _bakeryShopCategoryId; } set { this._bakeryShopCategoryId = value; } }
	public int BakeryShopItemId { get { return _bakeryShopItemId; } set { this._bakeryShopItemId = value; } }

}
}
