// Stand-in for Android's Android.App (Application, Activity, Dialog, AlertDialog, ActivityAttribute)
// and Android.OS (Bundle, Environment). Activities run their lifecycle as Phone starts and finishes
// them; a shown dialog is listed in Phone.Dialogs until dismissed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App.StandIn;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;
using Uri = Android.Net.Uri;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context => Phone.App;

        /// <summary>The phone's single UI thread: Send runs the callback on it and waits, Post queues it.</summary>
        public static SynchronizationContext SynchronizationContext => Phone.UiThread;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }

        /// <summary>The activity is finished as soon as another one starts on top of it.</summary>
        public bool NoHistory { get; set; }

        public string Theme { get; set; }

        /// <summary>SingleTop and SingleInstance bring an existing instance to the top.</summary>
        public LaunchMode LaunchMode { get; set; }
    }

    /// <summary>
    /// The content of the window is a FrameLayout with id Android.Resource.Id.Content, the size of
    /// the screen; Phone runs the lifecycle (OnCreate, OnStart, OnResume, OnPause, OnStop, OnDestroy).
    /// </summary>
    public class Activity : Context
    {
        private FrameLayout _content;

        /// <summary>0 new, 1 created, 3 started, 4 resumed, -1 destroyed (fragment states alike).</summary>
        internal int State { get; private set; }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        internal FrameLayout Content
        {
            get
            {
                if (_content == null)
                {
                    _content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
                    _content.AttachToWindow(Phone.DisplayMetrics.WidthPixels, Phone.DisplayMetrics.HeightPixels);
                }
                return _content;
            }
        }

        public virtual void SetContentView(int layoutResId)
        {
            Content.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResId, Content, true);
        }

        public virtual void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public View FindViewById(int id)
        {
            return Content.FindViewById(id);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.StartActivity(intent, requestCode);
        }

        /// <summary>Leaves the screen on the UI thread's next turn.</summary>
        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            Phone.UiThread.Post(_ => Phone.Remove(this), null);
        }

        public void Recreate()
        {
            Phone.UiThread.Post(_ => Phone.Recreate(this), null);
        }

        /// <summary>Queries the contacts provider (see Android.Provider.ContactsContract).</summary>
        public ICursor ManagedQuery(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // The sortOrder argument is ignored and every URI goes to the stub's contacts query,
            // whereas Android's ManagedQuery passes the URI, projection, selection and sort order
            // to whichever content provider owns that URI.
            return Android.Provider.ContactsContract.Query(uri, projection, selection, selectionArgs);
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>Moves the activity's fragments to the given state (see Fragment states).</summary>
        internal virtual void DispatchFragments(int state)
        {
        }

        internal void PerformCreate()
        {
            State = 1;
            DispatchFragments(1);
            // OnCreate always gets null here, even when Recreate rebuilds the activity, whereas
            // Android passes the state saved by OnSaveInstanceState to a recreated activity.
            OnCreate(null);
            DispatchFragments(2);
        }

        internal void PerformStart()
        {
            if (State == 1 || State == 2)
            {
                OnStart();
                State = 3;
                DispatchFragments(3);
            }
        }

        internal void PerformResume()
        {
            if (State == 3)
            {
                OnResume();
                State = 4;
                DispatchFragments(4);
            }
        }

        internal void PerformPause()
        {
            if (State == 4)
            {
                DispatchFragments(3);
                OnPause();
                State = 3;
            }
        }

        internal void PerformStop()
        {
            if (State == 3)
            {
                DispatchFragments(2);
                OnStop();
                State = 2;
            }
        }

        internal void PerformDestroy()
        {
            if (State < 0)
            {
                return;
            }
            PerformPause();
            PerformStop();
            DispatchFragments(0);
            OnDestroy();
            State = -1;
            _content?.DetachFromWindow();
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        /// <summary>Stand-in: the title the phone shows.</summary>
        public string Title { get; private set; }

        /// <summary>Stand-in: the view shown in the dialog's body.</summary>
        public View ContentView { get; private set; }

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public virtual void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                Phone.ShowDialog(this);
            }
        }

        public virtual void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Phone.HideDialog(this);
                DismissEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    /// <summary>A dialog with a message and up to three buttons (positive, negative, neutral).</summary>
    public class AlertDialog : Dialog
    {
        private readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons =
            new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>(Comparer<int>.Create((a, b) => b.CompareTo(a)));

        protected AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>Stand-in: the message the phone shows.</summary>
        public string Message { get; private set; }

        /// <summary>Stand-in: the button texts, positive first, then negative and neutral.</summary>
        public IList<string> Buttons => _buttons.Values.Select(button => button.Text).ToList();

        /// <summary>Stand-in: presses the button with that text (exact, else ignoring case) and dismisses the dialog.</summary>
        public bool PressButton(string text)
        {
            foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                foreach (var button in _buttons)
                {
                    if (string.Equals(button.Value.Text, text, comparison))
                    {
                        button.Value.Handler?.Invoke(this, new DialogClickEventArgs());
                        Dismiss();
                        return true;
                    }
                }
            }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                _dialog.SetTitle(title);
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                _dialog.SetContentView(view);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-1, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-2, text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-3, text, handler);

            public AlertDialog Create()
            {
                // Create returns the one dialog that the builder made in its constructor, so every
                // Create and Show on one builder yields that same instance and later setter calls
                // change it, whereas Android builds a new AlertDialog on each Create.
                return _dialog;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }

            private Builder SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog._buttons[which] = (text, handler);
                return this;
            }
        }
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        internal Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            Values[key] = value;
        }

        public string GetString(string key)
        {
            return Values.TryGetValue(key, out var value) ? value as string : null;
        }

        public void PutInt(string key, int value)
        {
            Values[key] = value;
        }

        public int GetInt(string key)
        {
            return Values.TryGetValue(key, out var value) && value is int number ? number : 0;
        }
    }

    /// <summary>External storage is <device>/sdcard.</summary>
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.Folder("sdcard"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(Phone.Folder("sdcard/" + type));
        }
    }
}
