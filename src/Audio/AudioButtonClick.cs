using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Audio
{
    /// <summary>On a button: plays the effect when the button is clicked.</summary>
    public class AudioButtonClick : MonoBehaviour
    {
        public string AudioFileName { private get; set; }

        private void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => AudioController.Instance.PlaySoundEffect(AudioFileName));
            }
        }
    }
}
