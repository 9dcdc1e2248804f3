/*
 * Handles the FAQ screen's three link buttons: terms of service, privacy policy and help. Each
 * builds a MessageViewController on the "MessageDialog" view with localized attention title,
 * confirmation message and continue label. It passes an action that opens the link through
 * Application.OpenURL, then presents the dialog immediately.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game.UI
{
	public class FAQView : MonoBehaviour
	{
		public void OpenTOSURL()
		{
            var continueString = Singleton<AppStrings>.Instance.StringForKey("GENERIC_WORD:CONTINUE");
            // Pressing the button does not open the link itself; the stored action does so only
            // when MessageViewController invokes it.
            Action action = ()=>{Application.OpenURL("http://www.publisher.example/terms");};
            var controller = new MessageViewController(Singleton<AppStrings>.Instance.StringForKey("GENERIC_WORD:ATTENTION"),
                Singleton<AppStrings>.Instance.StringForKey("BROWSER:CONFIRMATION_MESSAGE"),
                "MessageDialog", continueString, null, action, null, true);
			MessageViewController.Present(controller, ViewPresentation.Immediate);
		}
		
		public void OpenPrivacyURL()
		{
            var continueString = Singleton<AppStrings>.Instance.StringForKey("GENERIC_WORD:CONTINUE");
            Action action = ()=>{Application.OpenURL("http://www.publisher.example/privacy");};
            var controller = new MessageViewController(Singleton<AppStrings>.Instance.StringForKey("GENERIC_WORD:ATTENTION"),
                    Singleton<AppStrings>.Instance.StringForKey("BROWSER:CONFIRMATION_MESSAGE"),
                    "MessageDialog", continueString, null, action, null, true);
			MessageViewController.Present(controller, ViewPresentation.Immediate);
		}
		
		public void OpenHelpURL()
		{
            var continueString = Singleton<AppStrings>.Instance.StringForKey("GENERIC_WORD:CONTINUE");
            // The help link is read from shared constants when the action runs, not when the
            // dialog is built.
            Action action = ()=>{Application.OpenURL(Singleton<AppConstants.SharedConstants>.Instance.HelpUrl);};
            var controller = new MessageViewController(Singleton<AppStrings>.Instance.StringForKey("GENERIC_WORD:ATTENTION"),
                Singleton<AppStrings>.Instance.StringForKey("BROWSER:CONFIRMATION_MESSAGE"),
                "MessageDialog", continueString, null, action, null, true);
			MessageViewController.Present(controller, ViewPresentation.Immediate);
		}
	}
}
