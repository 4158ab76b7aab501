// Stands in for Vlc.DotNet.Wpf (the VLC player control, not served): only the members the client calls. VlcControl is
// a WPF UserControl that draws nothing; VlcMediaPlayer and its Audio (Vlc.DotNet.Core in the real library) play
// nothing: they keep what their calls set (playing, time, rate, volume, mute), and the length stays 0.
using System.IO;
using System.Windows.Controls;

namespace Vlc.DotNet.Wpf
{
    public class VlcControl : UserControl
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
        private bool m_bPlaying;
        public long Time { get; set; }
        public long Length { get; }
        public float Rate { get; set; } = 1;
        public AudioManagement Audio { get; } = new AudioManagement();

        public bool IsPlaying()
        {
            return m_bPlaying;
        }

        public void Play(string mrl)
        {
            Time = 0;
            m_bPlaying = true;
        }

        public void Play()
        {
            m_bPlaying = true;
        }

        public void Pause()
        {
            m_bPlaying = false;
        }

        public void Stop()
        {
            m_bPlaying = false;
            Time = 0;
        }
    }

    public class AudioManagement
    {
        public int Volume { get; set; } = 100;
        public bool IsMute { get; set; }
    }
}
