using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
/// <summary>
/// Fills the help body text and opens the terms and privacy pages from the dialog's buttons.
/// </summary>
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


    void Start()
    {
        // Always shows the Android help text; the iOS text asset is assigned but not read here.
        _bodyText.text = _helpAndroidText.text;
    }
}
}
