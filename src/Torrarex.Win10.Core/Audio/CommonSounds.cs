/*
 * Names the sounds AudioManager can play; each name must match a WAV file.
 */
namespace Torrarex.Win10.Core.Audio
{
    public enum CommonSounds
    {
        ButtonClick
    }
}
