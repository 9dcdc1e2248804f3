using UnityEngine;

namespace Belsavel.Audio
{
    /// <summary>On a board object: plays the effect when a tap on the object ends.</summary>
    public class AudioOnObjectTapEnded : MonoBehaviour
    {
        public string AudioFilename { private get; set; }

        private void OnObjectTapEnded()
        {
            AudioController.Instance.PlaySoundEffect(AudioFilename);
        }
    }
}
