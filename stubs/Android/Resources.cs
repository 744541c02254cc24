// Stand-in for Android's Android.Content.Res (Resources, AssetManager, Configuration, TypedArray),
// Android.Util.DisplayMetrics and Android.Resource. Resource ids are the app's Resource class constants
// (found by reflection on Phone.ResourceType) and android:id/list; values come from
// <AppFolder>/Resources/values/*.xml and assets from <AppFolder>/Assets/. The phone is a 480x800
// portrait screen at density 1.5.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App.StandIn;
using Android.Util;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int Divider = 16843049;
            public const int ShowDividers = 16843561;
            public const int DividerPadding = 16843562;
        }

        public sealed class Id
        {
            public const int Content = 16908290;
            public const int List = 16908298;
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    public enum Access
    {
        Streaming = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class Resources : Java.Lang.Object
    {
        private readonly Dictionary<string, Dictionary<string, int>> _ids = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<int, (string Type, string Name)> _names = new Dictionary<int, (string, string)>();
        private readonly Dictionary<(string Type, string Name), XElement> _values = new Dictionary<(string, string), XElement>();
        private int _nextId = 0x7f7f0000;

        /// <summary>Reads the resource table from Phone.ResourceType and the values files.</summary>
        internal Resources()
        {
            var classes = (Phone.ResourceType ?? throw new InvalidOperationException("Phone.ResourceType is not set.")).GetNestedTypes();
            foreach (var type in classes.Where(c => c.Name != "Styleable"))
            {
                var xmlType = type.Name switch { "Attribute" => "attr", "Boolean" => "bool", "Dimension" => "dimen", _ => type.Name.ToLowerInvariant() };
                _ids[xmlType] = new Dictionary<string, int>();
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    Add(xmlType, field.Name, (int)field.GetValue(null));
                }
            }
            // android:id/list, the list of a ListActivity or PreferenceActivity.
            Add("id", "list", Android.Resource.Id.List);
            var folder = Path.Combine(Phone.AppFolder ?? string.Empty, "Resources", "values");
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml") : new string[0];
            foreach (var element in files.SelectMany(file => XDocument.Load(file).Root.Elements()))
            {
                var type = element.Name.LocalName switch
                {
                    "item" => (string)element.Attribute("type"),
                    "string-array" or "integer-array" => "array",
                    var name => name
                };
                _values[(type, (string)element.Attribute("name"))] = element;
            }
        }

        public Configuration Configuration { get; } = new Configuration();

        public DisplayMetrics DisplayMetrics => Phone.DisplayMetrics;

        public string GetString(int id) => ResolveText(Value(id));

        public bool GetBoolean(int id) => bool.Parse(Value(id).Trim());

        public float GetDimension(int id) => ResolveDimension(Value(id));

        /// <summary>"name", "type/name" or "@type/name" (the package prefix is ignored); 0 when unknown.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var match = Regex.Match(name, @"^@?\+?(?:[\w.]+:)?(?:(\w+)/)?(\w+)$");
            var type = match.Groups[1].Success ? match.Groups[1].Value : defType;
            return match.Success && type != null && _ids.TryGetValue(type, out var ids) && ids.TryGetValue(match.Groups[2].Value, out var id) ? id : 0;
        }

        public string GetResourceEntryName(int resid)
        {
            return _names.TryGetValue(resid, out var entry) ? entry.Name : throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
        }

        /// <summary>"@+id/name" adds the id when the designer lacks it, as aapt would.</summary>
        internal int ResolveId(string value)
        {
            var id = GetIdentifier(value, "id", null);
            if (id == 0 && value.StartsWith("@+id/"))
            {
                while (_names.ContainsKey(_nextId))
                {
                    _nextId++;
                }
                Add("id", value.Substring(5), id = _nextId);
            }
            return id;
        }

        /// <summary>An "@string/name" reference or a literal with Android's escapes.</summary>
        internal string ResolveText(string value)
        {
            if (value == null || !value.StartsWith("@"))
            {
                return value == null ? null : Regex.Replace(value.Trim('"'), @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
            }
            return GetString(Require(value, "string"));
        }

        /// <summary>"@dimen/name" or a number with a unit (dp, dip, sp, px) in pixels.</summary>
        internal float ResolveDimension(string value)
        {
            if (value.StartsWith("@"))
            {
                return GetDimension(Require(value, "dimen"));
            }
            var match = Regex.Match(value.Trim(), @"^(-?[\d.]+)\s*([a-z]*)$");
            var number = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            return match.Groups[2].Value switch
            {
                "dp" or "dip" => number * DisplayMetrics.Density,
                "sp" => number * DisplayMetrics.ScaledDensity,
                _ => number
            };
        }

        internal string EntryNameOrNull(int id)
        {
            return _names.TryGetValue(id, out var entry) ? entry.Name : null;
        }

        private void Add(string type, string name, int id)
        {
            _ids[type][name] = id;
            _names[id] = (type, name);
        }

        private int Require(string reference, string type)
        {
            var id = GetIdentifier(reference, type, null);
            return id != 0 ? id : throw new NotFoundException("Resource not found: " + reference);
        }

        private string Value(int id)
        {
            if (_names.TryGetValue(id, out var entry) && _values.TryGetValue(entry, out var element))
            {
                return element.Value;
            }
            throw new NotFoundException("Resource ID #0x" + id.ToString("x") + (entry.Name == null ? string.Empty : " (" + entry.Type + "/" + entry.Name + ") has no value"));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    /// <summary>The attributes of one layout element picked out by an attribute-id array (a styleable).</summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly string[] _values;

        internal TypedArray(IAttributeSet set, int[] attrs)
        {
            _values = attrs.Select(attr => Phone.Resources.EntryNameOrNull(attr) is string name ? set?.GetAttributeValue(null, name) : null).ToArray();
        }

        public int GetResourceId(int index, int defValue)
        {
            var value = _values[index];
            var id = value != null && value.StartsWith("@") ? Phone.Resources.GetIdentifier(value, null, null) : 0;
            return id != 0 ? id : defValue;
        }

        /// <summary>
        /// Does nothing here. On Android, recycling returns the array to a pool and a second call
        /// throws.
        /// </summary>
        public void Recycle()
        {
        }
    }

    /// <summary>The app's Assets folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        /// <summary>The names of the files and folders in an assets folder; none when it does not exist.</summary>
        public string[] List(string path)
        {
            var folder = Path.Combine(Root, path);
            return Directory.Exists(folder)
                ? Directory.EnumerateFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray()
                : new string[0];
        }

        public Stream Open(string fileName)
        {
            return Open(fileName, Access.Streaming);
        }

        /// <summary>
        /// The access mode is ignored here; every file opens as a read-only file stream.
        /// </summary>
        public Stream Open(string fileName, Access accessMode)
        {
            var file = Path.Combine(Root, fileName);
            return File.Exists(file) ? File.OpenRead(file) : throw new FileNotFoundException(fileName);
        }

        private static string Root => Path.Combine(Phone.AppFolder ?? throw new InvalidOperationException("Phone.AppFolder is not set."), "Assets");
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1.5f;

        public float ScaledDensity { get; set; } = 1.5f;

        public int WidthPixels { get; set; } = 480;

        public int HeightPixels { get; set; } = 800;
    }
}
