// Stand-in for the Android part of MvvmCross's DownloadCache plug-in: the image loader behind MvxImageView.
using System;
using System.IO;
using Android.Graphics;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.File;

namespace Cirrious.MvvmCross.Plugins.DownloadCache.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            File.PluginLoader.Instance.EnsureLoaded();
            Mvx.RegisterSingleton<IMvxLocalFileImageLoader<Bitmap>>(new MvxAndroidLocalFileImageLoader());
        }
    }

    public class MvxAndroidLocalFileImageLoader : IMvxLocalFileImageLoader<Bitmap>
    {
        private const string ResourcePrefix = "res:";

        /// <summary>
        /// A file is read through the File plug-in and decoded. A "res:" image (such as "res:@drawable/x") is looked up
        /// among the app's drawables, but the stand-in phone has no drawable pixels, so it gives no bitmap either.
        /// </summary>
        public Bitmap Load(string localPath)
        {
            if (localPath.StartsWith(ResourcePrefix, StringComparison.Ordinal))
            {
                string name = localPath.Substring(ResourcePrefix.Length);
                if (Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.Resources.GetIdentifier(name, "drawable", null) == 0)
                {
                    Mvx.Warning("No drawable {0}", name);
                }
                return null;
            }
            byte[] contents;
            if (!Mvx.Resolve<IMvxFileStore>().TryReadBinaryFile(localPath, out contents))
            {
                Mvx.Warning("No image file {0}", localPath);
                return null;
            }
            using (var stream = new MemoryStream(contents))
            {
                return BitmapFactory.DecodeStream(stream, null, null);
            }
        }
    }
}
