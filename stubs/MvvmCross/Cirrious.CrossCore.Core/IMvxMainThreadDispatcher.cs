// Stand-in for MvvmCross's Cirrious.CrossCore.Core.IMvxMainThreadDispatcher and MvxMainThreadDispatcher: runs actions on the UI thread.
using System;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }

    /// <summary>
    /// Base of the platform dispatchers; building one makes it the process's main-thread dispatcher.
    /// </summary>
    public abstract class MvxMainThreadDispatcher : MvxSingleton<IMvxMainThreadDispatcher>
    {
        /// <summary>
        /// Hands the action to the dispatcher; before any setup has built one it runs on the calling thread.
        /// </summary>
        public static void RunOnMainThread(Action action)
        {
            IMvxMainThreadDispatcher dispatcher = Instance;
            if (dispatcher == null)
            {
                action();
                return;
            }
            dispatcher.RequestMainThreadAction(action);
        }
    }
}
