// Stand-in for UWP's Windows.Storage application data and Windows.Media.Playback's player: LocalSettings keeps its values
// for the process; the player holds its source and state, and plays no sound.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public ApplicationDataContainer LocalSettings { get; } = new ApplicationDataContainer();
    }

    public sealed class ApplicationDataContainer
    {
        public IDictionary<string, object> Values { get; } = new ConcurrentDictionary<string, object>();
    }
}

namespace Windows.Media.Playback
{
    public enum MediaPlayerState
    {
        Closed,
        Opening,
        Playing
    }

    public sealed class MediaPlayer
    {
        private Uri _source;

        public MediaPlayerState CurrentState { get; private set; }

        public void SetUriSource(Uri value)
        {
            _source = value;
            CurrentState = MediaPlayerState.Opening;
        }

        public void Play()
        {
            // Playing is set at once, while UWP's player changes its state asynchronously.
            CurrentState = _source == null ? MediaPlayerState.Closed : MediaPlayerState.Playing;
        }
    }
}
