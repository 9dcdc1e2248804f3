/*
 * Adds a storage-increase animation by firing a named trigger on the show/hide animator.
 */
using UnityEngine;

namespace Belsavel.Game
{
	public class StorageViewShowHideDelegate : AnimatorShowHideDelegate
	{

		public string StorageIncreaseParameter = "StorageIncrease";

		public void BeginStorageIncrease()
		{
			Adapter.SetTrigger(StorageIncreaseParameter);
		}
	}
}
