// Stand-in for MvvmCross's File plug-in (IMvxFileStore and its store): reading files of the phone by path (used by
// the DownloadCache plug-in's image loader).
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
        bool TryReadBinaryFile(string path, out byte[] contents);
    }

    /// <summary>
    /// Paths are used as given (the app passes absolute paths).
    /// </summary>
    public class MvxFileStore : IMvxFileStore
    {
        public bool TryReadBinaryFile(string path, out byte[] contents)
        {
            if (!System.IO.File.Exists(path))
            {
                contents = null;
                return false;
            }
            contents = System.IO.File.ReadAllBytes(path);
            return true;
        }
    }

    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<IMvxFileStore>(new MvxFileStore());
        }
    }
}
