/*
 * Fills the help body with the text asset for the current platform on Start, and opens the terms
 * or privacy page from its buttons.
 */
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
public class HelpView : MonoBehaviour
{
    [SerializeField] FontController _bodyText;

    [SerializeField] TextAsset _helpAndroidText;
    [SerializeField] TextAsset _helpiOSText;

    public void OpenTermsURL()
    {
        Application.OpenURL("http://www.gamemaker.example/terms");
    }

    public void OpenPrivacyURL()
    {
        Application.OpenURL("http://www.gamemaker.example/privacy");
    }


    /// <summary>
    /// Any platform other than the iPhone player, the editor included, gets the Android text.
    /// </summary>
    void Start()
    {
        // Each platform shows its own help text.
        _bodyText.text = (Application.platform == RuntimePlatform.IPhonePlayer ? _helpiOSText : _helpAndroidText).text;
    }
}
}
