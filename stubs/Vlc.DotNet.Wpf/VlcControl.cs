// Stands in for Vlc.DotNet.Wpf (the VLC player control, not served): only the members the client calls. It plays
// nothing: CreatePlayer records the libvlc folder; the media player only keeps the state its calls set.
using System.IO;

namespace Vlc.DotNet.Wpf
{
    public class VlcControl
    {
        public VlcVideoSourceProvider SourceProvider { get; } = new VlcVideoSourceProvider();
    }

    public class VlcVideoSourceProvider
    {
        public VlcMediaPlayer MediaPlayer { get; private set; }

        public void CreatePlayer(DirectoryInfo vlcLibDirectory, params string[] options)
        {
            MediaPlayer = new VlcMediaPlayer();
        }
    }

    public class VlcMediaPlayer
    {
        public bool IsPlaying { get; private set; }
        public long Time { get; set; }
        public float Rate { get; set; } = 1;

        public void Play(string mrl)
        {
            Time = 0;
            IsPlaying = true;
        }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Stop()
        {
            IsPlaying = false;
            Time = 0;
        }
    }
}
