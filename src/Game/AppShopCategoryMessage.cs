/*
 * A plain holder for a bakery shop category id, which stays -1 until set; the class has no
 * serialization attributes.
 */
using UnityEngine;
using Belsavel.Core;
using ProtoBuf;

namespace Belsavel.Game
{
public class AppShopCategoryMessage
{

	private int _bakeryShopCategoryId     = -1;

	public AppShopCategoryMessage()
	{
	}

	public int BakeryShopCategoryId { get { return _bakeryShopCategoryId; } set { this._bakeryShopCategoryId = value; } }
}
}
