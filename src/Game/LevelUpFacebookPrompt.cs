/*
 * Listens for user level changes while alive and queues a Facebook login dialog in the background
 * when Facebook is supported, not yet connected, and the new level exactly equals the configured
 * prompt level.
 */
using UnityEngine;
using Belsavel.Social;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class LevelUpFacebookPrompt : MonoBehaviour
	{
		void Awake()
		{
			UserLevelManager.OnUserLevelChanged += ShowFBLoginDialogIfNeeded;
		}

		void OnDestroy()
		{
			UserLevelManager.OnUserLevelChanged -= ShowFBLoginDialogIfNeeded;
		}
		
		private void ShowFBLoginDialogIfNeeded(int level)
		{		
			if( AppConstants.Instance.IsFacebookSupported && !FacebookHelper.Instance.IsConnected && level == AppConstants.Instance.FacebookLoginDialogMinLevel) {
				FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Background);
			}
		}
	}
}
