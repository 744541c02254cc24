// Stand-in for MvvmCross's Cirrious.CrossCore.Droid.IMvxAndroidGlobals: what the Android setup tells about the app.
using System.Reflection;
using Android.Content;

namespace Cirrious.CrossCore.Droid
{
    public interface IMvxAndroidGlobals
    {
        /// <summary>
        /// The namespace of the app's Setup class, where its Resource class lives too.
        /// </summary>
        string ExecutableNamespace { get; }

        Assembly ExecutableAssembly { get; }

        Context ApplicationContext { get; }
    }
}
