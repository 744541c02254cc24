// Stand-in for the Android part of MvvmCross's ResourceLoader plug-in: IMvxResourceLoader over the app's assets
// (the AssetManager of the application context).
using System;
using System.IO;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.ResourceLoader.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvxAndroidResourceLoader());
        }
    }

    public class MvxAndroidResourceLoader : IMvxResourceLoader
    {
        public void GetResourceStream(string resourcePath, Action<Stream> streamAction)
        {
            using (Stream stream = Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext.Assets.Open(resourcePath))
            {
                streamAction(stream);
            }
        }
    }
}
