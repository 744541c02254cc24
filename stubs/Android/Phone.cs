// Stand-in only (no Android counterpart): the phone itself, in one place. It holds what a device holds
// for the app - its folders, the app's resources, the single UI thread, the activity stack and the
// dialogs on screen - and prints, on Phone.Out, what the phone would do outside the app (another app
// started by an Intent: a browser, the mail composer, the contact editor).
//
// Set before Start: DeviceFolder (sdcard/, data/, shared_prefs/, contacts.txt live there, each made on
// first use), AppFolder (the app project: Resources/layout/*.axml, Resources/values/*.xml, Assets/,
// Properties/AndroidManifest.xml), ResourceType (the app's Resource class; Start finds it if unset),
// ViewAssemblies (where layouts' custom view classes are looked up; Start adds the app) and Out.
// Then Start(appAssembly) starts the activity marked MainLauncher. Read or change the screen only on
// the UI thread: through Run(action), which also waits until the UI thread has gone idle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;
using Android.Views;

namespace Android.App.StandIn
{
    public static class Phone
    {
        private static readonly List<Activity> ActivityStack = new List<Activity>();
        private static readonly List<Dialog> ShownDialogs = new List<Dialog>();
        private static readonly UiContext Ui = new UiContext();
        private static readonly object OutLock = new object();
        private static Resources _resources;
        private static XElement _manifest;

        public static string DeviceFolder { get; set; }

        public static string AppFolder { get; set; }

        public static Type ResourceType { get; set; }

        public static List<Assembly> ViewAssemblies { get; } = new List<Assembly>();

        public static TextWriter Out { get; set; } = Console.Out;

        public static Activity TopActivity => ActivityStack.LastOrDefault();

        /// <summary>The dialogs on screen, the newest last.</summary>
        public static IReadOnlyList<Dialog> Dialogs => ShownDialogs;

        public static SynchronizationContext UiThread => Ui;

        internal static Application App { get; } = new Application();

        internal static DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        internal static Resources Resources => LazyInitializer.EnsureInitialized(ref _resources, () => new Resources());

        internal static AssetManager Assets { get; } = new AssetManager();

        internal static ContentResolver ContentResolver { get; } = new ContentResolver();

        internal static PackageManager PackageManager { get; } = new PackageManager();

        internal static string PackageName => (string)Manifest?.Attribute("package") ?? ResourceType?.Namespace?.ToLowerInvariant() ?? "app";

        private static XElement Manifest
        {
            get
            {
                var file = Path.Combine(AppFolder ?? string.Empty, "Properties", "AndroidManifest.xml");
                return _manifest ??= File.Exists(file) ? XDocument.Load(file).Root : null;
            }
        }

        /// <summary>
        /// Starts the app's activity marked MainLauncher, the way the launcher does, and waits until idle.
        /// A fresh start: the activity stack, dialogs and errors are cleared and the app folder read anew.
        /// </summary>
        public static void Start(Assembly app)
        {
            ResourceType ??= app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            if (!ViewAssemblies.Contains(app))
            {
                ViewAssemblies.Add(app);
            }
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Run(() =>
            {
                _resources = null;
                _manifest = null;
                ActivityStack.Clear();
                ShownDialogs.Clear();
                StartActivity(new Intent(App, launcher) { Action = Intent.ActionMain }, -1);
            });
        }

        /// <summary>Runs the action on the UI thread, then waits until the UI thread is idle.</summary>
        public static void Run(Action action)
        {
            if (Ui.IsCurrent)
            {
                action();
                return;
            }
            Ui.Send(_ => action(), null);
            WaitForIdle();
        }

        /// <summary>
        /// Waits until nothing is queued on the UI thread and nothing has run on it for quietMs
        /// (work that other threads post a little later counts too); false on timeout.
        /// </summary>
        public static bool WaitForIdle(int quietMs = 100, int timeoutMs = 30000)
        {
            if (Ui.IsCurrent)
            {
                throw new InvalidOperationException("WaitForIdle called on the UI thread.");
            }
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMs)
            {
                var done = Ui.Done;
                if (Ui.Pending == 0)
                {
                    Thread.Sleep(quietMs);
                    if (Ui.Pending == 0 && Ui.Done == done)
                    {
                        return true;
                    }
                }
                else
                {
                    Thread.Sleep(5);
                }
            }
            return false;
        }

        /// <summary>The Back key: cancels the newest dialog, else the top activity's OnBackPressed.</summary>
        public static void Back()
        {
            Run(() =>
            {
                var dialog = ShownDialogs.LastOrDefault();
                if (dialog == null)
                {
                    TopActivity?.OnBackPressed();
                }
                else
                {
                    dialog.Cancel();
                }
            });
        }

        /// <summary>The Menu key: the top activity's options menu (null when it shows none); pick with OnOptionsItemSelected.</summary>
        public static IMenu OptionsMenu()
        {
            IMenu menu = null;
            Run(() =>
            {
                var activity = TopActivity;
                var candidate = new Menu();
                if (activity != null && activity.OnCreateOptionsMenu(candidate))
                {
                    menu = candidate;
                }
            });
            return menu;
        }

        internal static string Folder(string relative)
        {
            if (DeviceFolder == null)
            {
                throw new InvalidOperationException("Phone.DeviceFolder is not set.");
            }
            var path = Path.Combine(DeviceFolder, relative);
            Directory.CreateDirectory(path);
            return path;
        }

        internal static string ManifestValue(string androidAttribute)
        {
            return (string)Manifest?.Attribute(XName.Get(androidAttribute, "http://schemas.android.com/apk/res/android"));
        }

        internal static bool HasPermission(string permission)
        {
            return Manifest?.Elements("uses-permission").Any(p => (string)p.Attribute(XName.Get("name", "http://schemas.android.com/apk/res/android")) == permission) == true;
        }

        internal static void Print(string line)
        {
            lock (OutLock)
            {
                Out.WriteLine(line);
            }
        }

        /// <summary>An app activity starts on the UI thread's next turn; an intent for another app is printed.</summary>
        internal static void StartActivity(Intent intent, int requestCode)
        {
            if (intent.ActivityType != null)
            {
                Ui.Post(_ => Launch(intent), null);
                return;
            }
            var chooser = intent.Action == Intent.ActionChooser ? intent : null;
            var target = chooser?.Extras.Values[Intent.ExtraIntent] as Intent ?? intent;
            var line = new StringBuilder("phone: ").Append(Short(target.Action));
            if (chooser != null)
            {
                line.Append(" (chooser \"").Append(chooser.Extras.GetString(Intent.ExtraTitle)).Append("\")");
            }
            if (target.Data != null)
            {
                line.Append(" data=").Append(target.Data);
            }
            if (target.Type != null)
            {
                line.Append(" type=").Append(target.Type);
            }
            foreach (var extra in target.Extras?.Values ?? new Dictionary<string, object>())
            {
                var value = extra.Value switch
                {
                    string[] items => "[" + string.Join(", ", items) + "]",
                    bool flag => flag ? "true" : "false",
                    string or Java.Lang.ICharSequence => "\"" + extra.Value.ToString().Replace("\n", "\\n") + "\"",
                    _ => extra.Value.ToString()
                };
                line.Append(' ').Append(Short(extra.Key)).Append('=').Append(value);
            }
            if (requestCode >= 0)
            {
                line.Append(" requestCode=").Append(requestCode);
            }
            Print(line.ToString());
        }

        internal static void Remove(Activity activity)
        {
            if (!ActivityStack.Contains(activity))
            {
                return;
            }
            var wasTop = activity == TopActivity;
            activity.PerformPause();
            ActivityStack.Remove(activity);
            if (wasTop && TopActivity != null)
            {
                TopActivity.PerformStart();
                TopActivity.PerformResume();
            }
            Destroy(activity);
        }

        internal static void Recreate(Activity activity)
        {
            var index = ActivityStack.IndexOf(activity);
            if (index < 0)
            {
                return;
            }
            var wasTop = activity == TopActivity;
            Destroy(activity);
            var fresh = (Activity)Activator.CreateInstance(activity.GetType());
            fresh.Intent = activity.Intent;
            ActivityStack[index] = fresh;
            fresh.PerformCreate();
            if (wasTop)
            {
                fresh.PerformStart();
                fresh.PerformResume();
            }
        }

        internal static void ShowDialog(Dialog dialog)
        {
            ShownDialogs.Add(dialog);
        }

        internal static void HideDialog(Dialog dialog)
        {
            ShownDialogs.Remove(dialog);
        }

        private static void Launch(Intent intent)
        {
            var type = intent.ActivityType;
            var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
            var previous = TopActivity;
            var activity = mode == LaunchMode.Multiple ? null : ActivityStack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            if (mode == LaunchMode.SingleTop && activity != previous)
            {
                activity = null;
            }
            if (activity != null && activity == previous)
            {
                return;
            }
            previous?.PerformPause();
            if (activity != null)
            {
                ActivityStack.Remove(activity);
                ActivityStack.Add(activity);
            }
            else
            {
                activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                ActivityStack.Add(activity);
                activity.PerformCreate();
            }
            activity.PerformStart();
            activity.PerformResume();
            if (previous == null)
            {
                return;
            }
            previous.PerformStop();
            if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                previous.Finish();
            }
        }

        private static void Destroy(Activity activity)
        {
            activity.PerformDestroy();
            foreach (var dialog in ShownDialogs.Where(d => d.Context == activity).ToList())
            {
                dialog.Dismiss();
            }
        }

        private static string Short(string name)
        {
            return name?.Replace("android.intent.action.", string.Empty).Replace("android.intent.extra.", string.Empty);
        }

        private static void Report(Exception error)
        {
            Print("phone: error on the UI thread: " + error.GetType().Name + ": " + error.Message);
        }

        /// <summary>One thread with a queue: Post queues, Send runs at once on the UI thread or queues and waits.</summary>
        private sealed class UiContext : SynchronizationContext
        {
            private readonly BlockingCollection<Work> _queue = new BlockingCollection<Work>();
            private readonly Thread _thread;
            private int _pending;
            private long _done;

            public UiContext()
            {
                _thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
                _thread.Start();
            }

            public bool IsCurrent => Thread.CurrentThread == _thread;

            public int Pending => Volatile.Read(ref _pending);

            public long Done => Interlocked.Read(ref _done);

            public override void Post(SendOrPostCallback callback, object state)
            {
                Interlocked.Increment(ref _pending);
                _queue.Add(new Work { Callback = callback, State = state });
            }

            public override void Send(SendOrPostCallback callback, object state)
            {
                if (IsCurrent)
                {
                    callback(state);
                    return;
                }
                var work = new Work { Callback = callback, State = state, Finished = new ManualResetEventSlim() };
                Interlocked.Increment(ref _pending);
                _queue.Add(work);
                work.Finished.Wait();
                work.Error?.Throw();
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            private void Loop()
            {
                SetSynchronizationContext(this);
                foreach (var work in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        work.Callback(work.State);
                    }
                    catch (Exception error)
                    {
                        if (work.Finished != null)
                        {
                            work.Error = ExceptionDispatchInfo.Capture(error);
                        }
                        else
                        {
                            Report(error);
                        }
                    }
                    finally
                    {
                        Interlocked.Increment(ref _done);
                        Interlocked.Decrement(ref _pending);
                        work.Finished?.Set();
                    }
                }
            }

            private sealed class Work
            {
                public SendOrPostCallback Callback;
                public object State;
                public ManualResetEventSlim Finished;
                public ExceptionDispatchInfo Error;
            }
        }
    }
}
