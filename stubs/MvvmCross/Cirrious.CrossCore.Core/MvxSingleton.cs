// Stand-in for MvvmCross's Cirrious.CrossCore.Core.MvxSingleton / MvxSingleton<T>: one process-wide instance per interface.
using System;
using System.Collections.Generic;

namespace Cirrious.CrossCore.Core
{
    public abstract class MvxSingleton
    {
        private static readonly List<Action> Clearers = new List<Action>();

        /// <summary>
        /// Forgets every singleton and every IoC registration, so that a new setup can run in the same process.
        /// </summary>
        public static void ClearAllSingletons()
        {
            lock (Clearers)
            {
                foreach (Action clear in Clearers)
                {
                    clear();
                }
                Clearers.Clear();
            }
            Mvx.MvxIoCContainer.Reset();
        }

        protected static void AddClearer(Action clear)
        {
            lock (Clearers)
            {
                Clearers.Add(clear);
            }
        }
    }

    public abstract class MvxSingleton<TInterface> : MvxSingleton where TInterface : class
    {
        /// <summary>
        /// The object built last; null before any is built.
        /// </summary>
        public static TInterface Instance { get; private set; }

        protected MvxSingleton()
        {
            if (Instance != null)
            {
                throw new InvalidOperationException("You cannot create more than one instance of " + typeof(TInterface).Name);
            }
            Instance = (TInterface)(object)this;
            AddClearer(() => Instance = null);
        }
    }
}
