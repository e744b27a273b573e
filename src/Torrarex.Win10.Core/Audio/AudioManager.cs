/*
 * Plays a sound through one shared MediaPlayer by pointing it at the packaged WAV named after the
 * enum value, such as ButtonClick.wav.
 */
using System;
using Windows.Media.Playback;

namespace Torrarex.Win10.Core.Audio
{
    /// <summary>
    /// Plays the game's sounds.
    /// </summary>
    public class AudioManager
    {
        private readonly MediaPlayer _player = new MediaPlayer();

        public void PlaySound(CommonSounds sound)
        {
            _player.SetUriSource(new Uri("ms-appx:///Assets/Sounds/" + sound + ".wav"));
            _player.Play();
        }
    }
}
