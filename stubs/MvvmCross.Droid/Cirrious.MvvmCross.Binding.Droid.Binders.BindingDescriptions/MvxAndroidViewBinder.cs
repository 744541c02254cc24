// Stand-in for MvvmCross's Android view binder and its target binding factories: turns a layout view's MvxBind
// attribute into bindings, knowing which Android properties are two-way and which events run commands.
using System;
using System.Collections.Generic;
using Android.Util;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Bindings;

namespace Cirrious.MvvmCross.Binding.Droid.Binders.BindingDescriptions
{
    public static class MvxAndroidViewBinder
    {
        /// <summary>
        /// Bound property and the view's event that says the user changed it: these go back to the source.
        /// </summary>
        private static readonly Dictionary<string, string> ChangeEvents = new Dictionary<string, string>
        {
            { "Text", "TextChanged" },
            { "Checked", "CheckedChange" },
            { "Progress", "ProgressChanged" }
        };

        /// <summary>
        /// Reads the view's MvxBind attribute and registers one binding per "Target Source" part. A Click bound to a
        /// command also keeps the view's Enabled equal to the command's CanExecute(null).
        /// </summary>
        public static void BindView(IMvxBindingContext context, View view, IAttributeSet attrs)
        {
            string text = attrs.GetAttributeValue(null, "MvxBind");
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            foreach (MvxBindingDescription description in MvxBindingDescriptionParser.Parse(text))
            {
                IMvxValueConverter converter = null;
                if (description.ConverterName != null)
                {
                    converter = Mvx.Resolve<MvxValueConverterRegistry>().Find(description.ConverterName);
                    if (converter == null)
                    {
                        throw new InvalidOperationException("No value converter named " + description.ConverterName + " (in MvxBind \"" + text + "\")");
                    }
                }
                string changeEvent;
                ChangeEvents.TryGetValue(description.TargetName, out changeEvent);
                context.RegisterBinding(new MvxBinding(view, description, converter, changeEvent, description.TargetName == "Click" ? "Enabled" : null));
            }
        }
    }
}
