// Stand-in only (no Android counterpart): the phone's part of the start, and the screen as text.
//
// Start(deviceFolder) makes the device folder on first run (the stand-ins make sdcard/, data/,
// shared_prefs/ in it on first use and read contacts.txt from it), points SharpBox's cloud root at
// cloud/, serves banner/ with the banner server on 127.0.0.1 and points WebBannerHelper at it, then
// starts the app's MainLauncher activity as the launcher does and waits until the phone is idle.
// Execute(command) runs one command and returns the screen after it:
//   show                 nothing more
//   tap ID [N]           clicks the view with that id name (the Nth such view, from 0, when N is given),
//                        unless it is disabled
//   type ID TEXT         sets the view's text, as typing does
//   item ID N            clicks item N of the list (or the strip, as of tabs) with that id name
//   touch ID X Y         a finger down and up at X,Y (the view's own pixels) on the view with that id name
//   dialog BUTTON-TEXT   presses that button of the newest dialog
//   menu TEXT            picks that item of the top activity's options menu
//   back                 the Back key
// The screen: "activity NAME", then a line per view that has an id (kind, id name, "text", checked or
// unchecked, disabled, gone or invisible - its views then hidden -, image=its ImageUrl), a list's (or a
// strip's) items as [index] with their texts (and checked or unchecked for each check box or toggle in
// them, image= for each image view; selected for a list's selected item); then each dialog: its title,
// message, [buttons] and views. A text box made in code without an id (an input prompt's) is shown and
// typed to as EditText; a colour picker shows its colour index as color=, a seek bar its position as
// progress=.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.App.StandIn;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AppLimit.CloudComputing.SharpBox;
using BannerServer;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Velrilin.Design.TurboViewer;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.CustomControls.ColorPicker;
using Velrilin.Design.TurboViewer.Framework;

namespace DeviceProgram
{
    public class Device
    {
        private static long _touchTime;
        private readonly TextWriter _out;
        private BannerHttpServer _bannerServer;

        /// <param name="output">Where the phone prints what happens outside the app (Phone.Out).</param>
        public Device(TextWriter output)
        {
            _out = output;
        }

        public void Start(string deviceFolder)
        {
            Stop();
            var folder = Path.GetFullPath(deviceFolder);
            var cloud = Path.Combine(folder, "cloud");
            var banner = Path.Combine(folder, "banner");
            Directory.CreateDirectory(cloud);
            Directory.CreateDirectory(banner);
            _bannerServer = new BannerHttpServer();
            _bannerServer.Start(banner, 0);
            WebBannerHelper.ServerUrl = _bannerServer.BaseUrl;
            CloudStorage.RootFolder = cloud;
            Phone.DeviceFolder = folder;
            Phone.AppFolder = FindAppFolder();
            Phone.Out = _out;
            // A new process: the setup runs again. The last run's drawing controller ends with its
            // process, so its finalizer must not destroy the native core this run uses.
            if (ApplicationBase.InstanceResolver != null && ApplicationBase.InstanceResolver.TryResolve(out IDrawingController controller))
            {
                GC.SuppressFinalize(controller);
            }
            MvxSingleton.ClearAllSingletons();
            Phone.Start(typeof(Setup).Assembly);
            Phone.WaitForIdle();
        }

        public void Stop()
        {
            _bannerServer?.Stop();
            _bannerServer = null;
        }

        public string Execute(string command)
        {
            var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var result = new StringBuilder();
            try
            {
                var problem = Run(parts);
                if (problem != null)
                {
                    result.AppendLine(problem);
                }
            }
            catch (Exception error)
            {
                result.AppendLine("error: " + error.GetType().Name + ": " + error.Message);
            }
            Phone.WaitForIdle();
            return result.Append(Screen()).ToString();
        }

        public string Screen()
        {
            var text = new StringBuilder();
            Phone.Run(() =>
            {
                var activity = Phone.TopActivity;
                text.AppendLine("activity " + (activity == null ? "(none)" : activity.GetType().Name));
                if (activity != null)
                {
                    Describe(activity.FindViewById(Android.Resource.Id.Content), text);
                }
                foreach (var dialog in Phone.Dialogs)
                {
                    text.Append("dialog \"").Append(dialog.Title).Append('"');
                    if (dialog is AlertDialog alert)
                    {
                        text.Append(' ').Append(Quote(alert.Message));
                        foreach (var button in alert.Buttons)
                        {
                            text.Append(" [").Append(button).Append(']');
                        }
                    }
                    text.AppendLine();
                    if (dialog.ContentView != null)
                    {
                        Describe(dialog.ContentView, text);
                    }
                }
            });
            return text.ToString();
        }

        /// <summary>Null when done, else what kept the command from being done.</summary>
        private static string Run(string[] parts)
        {
            string problem = null;
            switch (parts.Length == 0 ? string.Empty : parts[0])
            {
                case "show":
                    break;
                case "tap" when parts.Length == 2 || parts.Length == 3 && int.TryParse(parts[2], out _):
                    var nth = parts.Length == 3 ? int.Parse(parts[2]) : 0;
                    Phone.Run(() => problem = OnView(parts[1], view => Click(view, parts[1]), nth));
                    break;
                case "type" when parts.Length >= 2:
                    Phone.Run(() => problem = OnView(parts[1], view => Type(view, parts.Length == 3 ? parts[2] : string.Empty)));
                    break;
                case "item" when parts.Length == 3 && int.TryParse(parts[2], out var position):
                    Phone.Run(() => problem = OnView(parts[1], view => Item(view, position)));
                    break;
                case "touch" when parts.Length == 3 && parts[2].Split(' ') is [var xText, var yText]
                    && float.TryParse(xText, NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                    && float.TryParse(yText, NumberStyles.Float, CultureInfo.InvariantCulture, out var y):
                    Phone.Run(() => problem = OnView(parts[1], view => Touch(view, x, y)));
                    break;
                case "dialog" when parts.Length >= 2:
                    var buttonText = string.Join(" ", parts.Skip(1));
                    Phone.Run(() => problem = Phone.Dialogs.LastOrDefault() is AlertDialog alert && alert.PressButton(buttonText) ? null : "no dialog button " + buttonText);
                    break;
                case "menu" when parts.Length >= 2:
                    var title = string.Join(" ", parts.Skip(1));
                    var menu = Phone.OptionsMenu();
                    var item = Enumerable.Range(0, menu?.Size() ?? 0).Select(index => menu.GetItem(index))
                        .FirstOrDefault(menuItem => menuItem.TitleFormatted?.ToString() == title);
                    if (item == null)
                    {
                        return "no menu item " + title;
                    }
                    Phone.Run(() => Phone.TopActivity.OnOptionsItemSelected(item));
                    break;
                case "back":
                    Phone.Back();
                    break;
                default:
                    return "commands: show, tap ID, type ID TEXT, item ID N, touch ID X Y, dialog BUTTON-TEXT, menu TEXT, back, quit";
            }
            return problem;
        }

        private static string OnView(string idName, Func<View, string> action, int nth = 0)
        {
            var view = Roots().SelectMany(root => FindAllByName(root, idName)).ElementAtOrDefault(nth);
            return view == null ? "no view " + idName + (nth > 0 ? " " + nth : string.Empty) + " on the screen" : action(view);
        }

        /// <summary>
        /// A finger down, then up at the same place, through the view's DispatchTouchEvent as the phone
        /// delivers them: a view that does not take the down gets no more of the touch. Each touch starts a
        /// second after the last one, so two touches are never taken for a double tap.
        /// </summary>
        private static string Touch(View view, float x, float y)
        {
            _touchTime += 1000;
            if (view.DispatchTouchEvent(MotionEvent.Obtain(_touchTime, _touchTime, MotionEventActions.Down, x, y, 0)))
            {
                view.DispatchTouchEvent(MotionEvent.Obtain(_touchTime, _touchTime + 100, MotionEventActions.Up, x, y, 0));
            }
            return null;
        }

        /// <summary>A tap, which the phone does not pass to a disabled view.</summary>
        private static string Click(View view, string what)
        {
            if (!view.Enabled)
            {
                return what + " is disabled";
            }
            return view.PerformClick() ? null : "nothing listens to a tap on " + what;
        }

        private static string Type(View view, string text)
        {
            if (view is not TextView textView)
            {
                return "no text in " + view.GetType().Name;
            }
            textView.Text = text;
            return null;
        }

        private static string Item(View view, int position)
        {
            var strip = Strip(view);
            if (strip != null && position >= 0 && position < strip.Count)
            {
                return Click(strip[position], "item " + position);
            }
            if (view is not AdapterView list || position < 0 || position >= list.ChildCount)
            {
                return "no item " + position;
            }
            list.PerformItemClick(list.GetChildAt(position), position, position);
            return null;
        }

        /// <summary>The newest dialog first, then the top activity.</summary>
        private static IEnumerable<View> Roots()
        {
            var activity = Phone.TopActivity;
            return Phone.Dialogs.Reverse().Select(dialog => dialog.ContentView)
                .Append(activity?.FindViewById(Android.Resource.Id.Content))
                .Where(view => view != null);
        }

        /// <summary>The visible views with that id name, in screen order (of a frame's children, the top one first).</summary>
        private static IEnumerable<View> FindAllByName(View view, string idName)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return Enumerable.Empty<View>();
            }
            if (IdName(view) == idName)
            {
                return new[] { view };
            }
            // A frame draws its later children over the earlier ones (a popover over the screen it opens on).
            var children = view is FrameLayout ? Children(view).Reverse() : Children(view);
            return children.SelectMany(child => FindAllByName(child, idName));
        }

        private static void Describe(View view, StringBuilder text)
        {
            var idName = IdName(view);
            if (idName != null)
            {
                text.Append("  ").Append(view.GetType().Name).Append(' ').Append(idName);
                if (view is TextView textView && textView.Text.Length > 0)
                {
                    text.Append(' ').Append(Quote(textView.Text));
                }
                if (view is CompoundButton button)
                {
                    text.Append(button.Checked ? " checked" : " unchecked");
                }
                if (view is MvxImageView image && image.ImageUrl != null)
                {
                    text.Append(" image=").Append(image.ImageUrl);
                }
                // A web view: url=the page it shows.
                if (view is Android.Webkit.WebView web && web.Url != null)
                {
                    text.Append(" url=").Append(web.Url);
                }
                if (view is ColorPicker picker)
                {
                    text.Append(" color=").Append(picker.SelectedColorIndex);
                }
                if (view is SeekBar seekBar)
                {
                    text.Append(" progress=").Append(seekBar.Progress);
                }
                if (!view.Enabled)
                {
                    text.Append(" disabled");
                }
                if (view.Visibility != ViewStates.Visible)
                {
                    text.Append(' ').Append(view.Visibility.ToString().ToLowerInvariant());
                }
                text.AppendLine();
            }
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (view is AdapterView list)
            {
                for (var position = 0; position < list.ChildCount; position++)
                {
                    var row = list.GetChildAt(position);
                    var selected = Descendants(row).Prepend(row).Any(child => child.Selected) ? new[] { "selected" } : new string[0];
                    text.Append("    [").Append(position).Append("] ").AppendLine(string.Join(" | ", Texts(row).Concat(selected)));
                }
                return;
            }
            var strip = Strip(view);
            if (strip != null)
            {
                for (var position = 0; position < strip.Count; position++)
                {
                    text.Append("    [").Append(position).Append("] ").AppendLine(string.Join(" | ", Texts(strip[position])));
                }
                return;
            }
            foreach (var child in Children(view))
            {
                Describe(child, text);
            }
        }

        private static IEnumerable<string> Texts(View view)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return Enumerable.Empty<string>();
            }
            var own = view is TextView textView && textView.Text.Length > 0 ? new[] { textView.Text } : Enumerable.Empty<string>();
            if (view is MvxImageView image && image.ImageUrl != null)
            {
                own = own.Append("image=" + image.ImageUrl);
            }
            if (view is CompoundButton button)
            {
                own = own.Append(button.Checked ? "checked" : "unchecked");
            }
            return own.Concat(Children(view).SelectMany(Texts));
        }

        /// <summary>
        /// A strip (such as a tab strip) is a view group with an id, with no view inside that has one, whose
        /// innermost views are all text views: its items are those, in order. Null for any other view.
        /// </summary>
        private static IList<View> Strip(View view)
        {
            if (view is AdapterView || view is not ViewGroup || IdName(view) == null)
            {
                return null;
            }
            var inside = Descendants(view).ToList();
            var items = inside.Where(child => child is not ViewGroup).ToList();
            return items.Count > 0 && items.All(item => item is TextView) && inside.All(child => IdName(child) == null) ? items : null;
        }

        private static IEnumerable<View> Descendants(View view)
        {
            return Children(view).SelectMany(child => Descendants(child).Prepend(child));
        }

        private static IEnumerable<View> Children(View view)
        {
            return view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt) : Enumerable.Empty<View>();
        }

        /// <summary>Null for a view without an id of the app, EditText for a text box made without an id.</summary>
        private static string IdName(View view)
        {
            if (view.Id == -1 || view.Id == Android.Resource.Id.Content)
            {
                return view.Id == -1 && view is EditText ? "EditText" : null;
            }
            try
            {
                return view.Resources.GetResourceEntryName(view.Id);
            }
            catch (Resources.NotFoundException)
            {
                return "#" + view.Id;
            }
        }

        private static string Quote(string text)
        {
            return "\"" + text?.Replace("\n", "\\n") + "\"";
        }

        /// <summary>The app project's folder (Resources/, Assets/, Properties/), found above this program.</summary>
        private static string FindAppFolder()
        {
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                var app = Path.Combine(folder.FullName, "006_VelrilinDesignTurboViewer");
                if (File.Exists(Path.Combine(app, "Properties", "AndroidManifest.xml")))
                {
                    return app;
                }
            }
            throw new DirectoryNotFoundException("No 006_VelrilinDesignTurboViewer folder above " + AppContext.BaseDirectory);
        }
    }
}
