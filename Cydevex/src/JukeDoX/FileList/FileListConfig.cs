/*
 * Holds playlist settings: the extension starts as ".jpl" and the default playlist path starts
 * null.
 */
namespace Cydevex.JukeDoX.FileList
{
    public class FileListConfig
    {
        public FileListConfig()
        {
            PlaylistExtension = ".jpl";
        }

        public string DefaultPlaylistPath { get; set; }
        public string PlaylistExtension { get; set; }
    }
}
