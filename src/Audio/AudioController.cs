using System.IO;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Audio
{
    /// <summary>
    /// Holds the game's two audio sources, music and sound effects, with their volumes from the
    /// player's settings (UserInfo's music and effects flags: on is full volume, off is silent),
    /// and plays effects by file name.
    /// </summary>
    public class AudioController : Singleton<AudioController>
    {
        private AudioSource _musicSource;
        private AudioSource _effectsSource;

        private void Awake()
        {
            _musicSource = gameObject.AddComponent<AudioSource>();
            _effectsSource = gameObject.AddComponent<AudioSource>();
            UpdateMusicVolumeWithUserSettings();
            UpdateSFXVolumeWithUserSettings();
        }

        public void UpdateMusicVolumeWithUserSettings()
        {
            _musicSource.volume = UserInfo.Instance.MusicSoundEnabled ? 1f : 0f;
        }

        public void UpdateSFXVolumeWithUserSettings()
        {
            _effectsSource.volume = UserInfo.Instance.EffectsSoundEnabled ? 1f : 0f;
        }

        /// <summary>Plays the effect ("sfx_pantry.ogg") on the effects source.</summary>
        public void PlaySoundEffect(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            _effectsSource.clip = Resources.Load<AudioClip>(Path.ChangeExtension(fileName, null));
            _effectsSource.Play();
        }
    }
}
