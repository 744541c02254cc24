// Stand-in for Android's Android.Views.LayoutInflater and Android.Util.IAttributeSet.
//
// Inflate(layoutId, root[, attachToRoot]) reads <AppFolder>/Resources/layout/<name>.axml (or .xml), the
// name being the Resource.Layout constant with that id, and builds the views: an element's tag is an
// Android widget (TextView, android.support.v4.view.ViewPager, ...) or a fully qualified class looked
// up in Phone.ViewAssemblies (the namespace may be lowercase, as Xamarin allows), created with its
// (Context, IAttributeSet) constructor, which reads the android:* attributes it knows (id, text,
// visibility, ...). <merge> and <include layout="@layout/x"> work as on Android.
//
// THE INFLATION HOOK, per inflater (From gives a new inflater each time):
//  - Factory (LayoutInflater.IFactory, as on Android) is asked first for every element; a view it
//    returns is used, null falls back to the lookup above.
//  - ViewCreated (stand-in only) is called for every view made from an element, with the element's
//    attributes, right after the view is made (with its LayoutParameters) and before its children.
// IAttributeSet.GetAttributeValue(null, "MvxBind") reads an attribute by local name in any namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.App.StandIn;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly string[] WidgetNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        private static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>();
        private static readonly HashSet<Assembly> IndexedAssemblies = new HashSet<Assembly>();

        private LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public IFactory Factory { get; set; }

        /// <summary>Stand-in only: called for each view made from an element, with its attributes.</summary>
        public Action<View, IAttributeSet> ViewCreated { get; set; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>Returns root when the views are attached to it, else the layout's top view.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = Load(resource);
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                InflateChildren(element, root);
                return root;
            }
            var view = CreateTree(element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private static XElement Load(int resource)
        {
            var name = Phone.Resources.GetResourceEntryName(resource);
            var folder = Path.Combine(Phone.AppFolder ?? string.Empty, "Resources", "layout");
            var file = new[] { ".axml", ".xml" }.Select(extension => Path.Combine(folder, name + extension)).FirstOrDefault(File.Exists);
            if (file == null)
            {
                throw new FileNotFoundException("No layout file for Resource.Layout." + name + " in " + folder);
            }
            return XDocument.Load(file).Root;
        }

        private View CreateTree(XElement element)
        {
            var view = CreateView(element);
            if (view is ViewGroup group)
            {
                InflateChildren(element, group);
            }
            return view;
        }

        private void InflateChildren(XElement parentElement, ViewGroup parent)
        {
            foreach (var element in parentElement.Elements())
            {
                if (element.Name.LocalName != "include")
                {
                    parent.AddView(CreateTree(element));
                    continue;
                }
                var included = Load(Phone.Resources.GetIdentifier((string)element.Attribute("layout"), "layout", null));
                if (included.Name.LocalName == "merge")
                {
                    InflateChildren(included, parent);
                    continue;
                }
                var view = CreateTree(included);
                var id = (string)element.Attribute(XName.Get("id", View.AndroidNamespace));
                if (id != null)
                {
                    view.Id = Phone.Resources.ResolveId(id);
                }
                parent.AddView(view);
            }
        }

        private View CreateView(XElement element)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var attrs = new XmlAttributeSet(element);
            var view = Factory?.OnCreateView(name, Context, attrs) ?? Construct(FindViewType(name), attrs);
            var width = attrs.GetAttributeValue(View.AndroidNamespace, "layout_width");
            var height = attrs.GetAttributeValue(View.AndroidNamespace, "layout_height");
            if (width != null || height != null)
            {
                view.LayoutParameters = new ViewGroup.LayoutParams(LayoutSize(width), LayoutSize(height));
            }
            ViewCreated?.Invoke(view, attrs);
            return view;
        }

        private View Construct(Type type, IAttributeSet attrs)
        {
            try
            {
                return (View)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new object[] { Context, attrs }, null);
            }
            catch (TargetInvocationException error)
            {
                ExceptionDispatchInfo.Capture(error.InnerException).Throw();
                throw;
            }
        }

        private static int LayoutSize(string value)
        {
            return value switch
            {
                null or "wrap_content" => ViewGroup.LayoutParams.WrapContent,
                "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
                _ => (int)Phone.Resources.ResolveDimension(value)
            };
        }

        /// <summary>A bare name is an Android widget; a dotted one is a class name, compared ignoring case.</summary>
        private static Type FindViewType(string name)
        {
            lock (ViewTypes)
            {
                foreach (var assembly in Phone.ViewAssemblies.Append(typeof(View).Assembly).Where(IndexedAssemblies.Add))
                {
                    var types = assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract);
                    foreach (var type in types)
                    {
                        ViewTypes[type.FullName.Replace('+', '.').ToLowerInvariant()] = type;
                    }
                }
                var candidates = name.Contains('.') ? new[] { name } : WidgetNamespaces.Select(prefix => prefix + name);
                foreach (var candidate in candidates)
                {
                    if (ViewTypes.TryGetValue(candidate.ToLowerInvariant(), out var type))
                    {
                        return type;
                    }
                }
            }
            throw new InvalidOperationException("Error inflating class " + name + ": no such view class");
        }

        public interface IFactory
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        private sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            private readonly XAttribute[] _attributes;

            public XmlAttributeSet(XElement element)
            {
                _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
            }

            public string GetAttributeValue(string namespaceUri, string name)
            {
                return _attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
            }
        }
    }
}

namespace Android.Util
{
    /// <summary>The attributes of a layout element. A null namespace matches any namespace.</summary>
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }
}
