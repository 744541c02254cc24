// Stand-in for Android's Android.Content (Context, Intent, shared preferences, ContentResolver),
// Android.Content.PM and Android.Preferences. Shared preferences are XML files under
// <device>/shared_prefs/ in Android's own format (<map><string name=..>..</string><int name=.. value=../>..</map>).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App.StandIn;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.OS;
using Android.Util;
using Java.Lang;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    /// <summary>Every context shares the phone's resources, assets, package and storage.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";

        public virtual Resources Resources => Phone.Resources;

        public virtual AssetManager Assets => Phone.Assets;

        public virtual ContentResolver ContentResolver => Phone.ContentResolver;

        public virtual PackageManager PackageManager => Phone.PackageManager;

        public virtual string PackageName => Phone.PackageName;

        public virtual Context ApplicationContext => Phone.App;

        public virtual Java.IO.File CacheDir => new Java.IO.File(Phone.Folder("data/cache"));

        public virtual void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent, -1);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            // Only the audio service name returns an object and every other name returns null,
            // whereas Android returns a system service for each service name it defines.
            return name == AudioService ? new Android.Media.AudioManager() : null;
        }

        public Permission CheckCallingOrSelfPermission(string permission)
        {
            return Phone.HasPermission(permission) ? Permission.Granted : Permission.Denied;
        }

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs)
        {
            return new TypedArray(set, attrs);
        }

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            // defStyleAttr and defStyleRes are ignored, so no theme or style defaults apply,
            // whereas Android fills attributes that are missing from the set from that default
            // style.
            return new TypedArray(set, attrs);
        }
    }

    /// <summary>
    /// An intent names an activity type of the app (started in the app) or an action for another app
    /// (printed by the phone as one line, see Phone.Out).
    /// </summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        public string Action { get; set; }

        public Uri Data { get; private set; }

        public string Type { get; private set; }

        public Bundle Extras { get; private set; }

        /// <summary>The app's activity this intent starts; null for an action meant for another app.</summary>
        internal Type ActivityType { get; }

        public Intent SetData(Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, ICharSequence value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public string GetStringExtra(string name)
        {
            return Extras?.GetString(name);
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).Put(ExtraIntent, target).Put(ExtraTitle, title);
        }

        private Intent Put(string name, object value)
        {
            (Extras ??= new Bundle()).Values[name] = value;
            return this;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    /// <summary>Opens file: URIs.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }

        public Stream OpenInputStream(Uri uri)
        {
            if (uri.Scheme != "file")
            {
                // Only file: URIs open here, so content: and android.resource: URIs, which Android
                // opens through their providers, throw FileNotFoundException in this stub.
                throw new FileNotFoundException("No content provider: " + uri);
            }
            return File.OpenRead(uri.Path);
        }
    }

    public static class ContentUris
    {
        public static Uri WithAppendedId(Uri contentUri, long id)
        {
            return Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id.ToString(CultureInfo.InvariantCulture));
        }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>One instance per file, as on Android; Commit writes the whole file.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> Instances = new Dictionary<string, SharedPreferences>();
        private readonly string _file;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private SharedPreferences(string file)
        {
            _file = file;
            if (!File.Exists(file))
            {
                return;
            }
            foreach (var element in XDocument.Load(file).Root.Elements())
            {
                var value = (string)element.Attribute("value");
                _values[(string)element.Attribute("name")] = element.Name.LocalName switch
                {
                    "boolean" => bool.Parse(value),
                    "int" => int.Parse(value, CultureInfo.InvariantCulture),
                    "float" => float.Parse(value, CultureInfo.InvariantCulture),
                    _ => element.Value
                };
            }
        }

        internal static SharedPreferences Get(string name)
        {
            var file = Path.GetFullPath(Path.Combine(Phone.Folder("shared_prefs"), name + ".xml"));
            lock (Instances)
            {
                if (!Instances.TryGetValue(file, out var preferences))
                {
                    Instances[file] = preferences = new SharedPreferences(file);
                }
                return preferences;
            }
        }

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public float GetFloat(string key, float defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public string GetString(string key, string defValue) => Get(key, defValue);

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private T Get<T>(string key, T defValue)
        {
            lock (_values)
            {
                // A value stored under another type throws, as Android's ClassCastException does.
                return _values.TryGetValue(key, out var value) ? (T)value : defValue;
            }
        }

        private bool Commit(Dictionary<string, object> changes)
        {
            lock (_values)
            {
                foreach (var change in changes)
                {
                    _values[change.Key] = change.Value;
                }
                var map = new XElement("map", _values.Select(pair => pair.Value switch
                {
                    string text => new XElement("string", new XAttribute("name", pair.Key), text),
                    bool flag => new XElement("boolean", new XAttribute("name", pair.Key), new XAttribute("value", flag ? "true" : "false")),
                    _ => new XElement(pair.Value is int ? "int" : "float", new XAttribute("name", pair.Key),
                        new XAttribute("value", Convert.ToString(pair.Value, CultureInfo.InvariantCulture)))
                }));
                new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(_file);
                return true;
            }
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences _owner;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

            public Editor(SharedPreferences owner)
            {
                _owner = owner;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public bool Commit()
            {
                return _owner.Commit(_changes);
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                _changes[key] = value;
                return this;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleInstance = 3
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; internal set; }

        public string VersionName { get; internal set; }
    }

    /// <summary>Knows the one installed app, described by its AndroidManifest.xml.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != Phone.PackageName)
            {
                // An unknown package throws InvalidOperationException here, whereas Android throws
                // PackageManager.NameNotFoundException, so a catch written for that type does not
                // see this one.
                throw new InvalidOperationException("NameNotFoundException: " + packageName);
            }
            return new PackageInfo
            {
                VersionCode = int.Parse(Phone.ManifestValue("versionCode") ?? "1", CultureInfo.InvariantCulture),
                VersionName = Phone.ManifestValue("versionName") ?? "1.0"
            };
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>The file <device>/shared_prefs/<package>_preferences.xml.</summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return SharedPreferences.Get(context.PackageName + "_preferences");
        }
    }
}
