// Stands in for Vlc.DotNet.Wpf (the VLC player control, not served): only the members the client calls. It plays
// nothing: CreatePlayer only records that a player was made from the given libvlc folder.
using System.IO;

namespace Vlc.DotNet.Wpf
{
    public class VlcControl
    {
        public VlcVideoSourceProvider SourceProvider { get; } = new VlcVideoSourceProvider();
    }

    public class VlcVideoSourceProvider
    {
        public object MediaPlayer { get; private set; }

        public void CreatePlayer(DirectoryInfo vlcLibDirectory, params string[] options)
        {
            MediaPlayer = vlcLibDirectory;
        }
    }
}
