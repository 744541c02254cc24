/*
 * Touches events and properties of Android widgets, INotifyCollectionChanged and ICommand so they
 * appear referenced in code. This keeps a build-time linker from stripping members that data
 * binding reaches only by reflection. Each method only subscribes a handler or assigns a property.
 * The handler bodies exist to reference members, not to provide behaviour anything relies on.
 */
using System.Collections.Specialized;
using System.Windows.Input;

using Android.Widget;

namespace Velrilin.Design.TurboViewer
{
    public class LinkerPleaseInclude
    {
        public void IncludeClick(Android.Views.View view)
        {
            view.Click += (s, e) => { };
        }

        public void IncludeVisibility(Android.Views.View view)
        {
            // Reads and writes Visibility so both its getter and setter are referenced.
            view.Visibility = view.Visibility + 1;
        }

        public void IncludeRelativeLayout(RelativeLayout relative)
        {
            relative.Visibility = Android.Views.ViewStates.Visible;
        }

        public void Include(Button button)
        {
            // Appending an empty string reads and writes Text without changing it. The same device
            // recurs below for ContentDescription, Hint and Text.
            button.Click += (s, e) => { button.Text = button.Text + string.Empty; };
        }

        public void Include(CheckBox checkBox)
        {
            checkBox.CheckedChange += (sender, args) => { checkBox.Checked = !checkBox.Checked; };
        }

        public void Include(Android.Views.View view)
        {
            view.Click += (s, e) => { view.ContentDescription = view.ContentDescription + string.Empty; };
        }

        public void Include(TextView text)
        {
            text.TextChanged += (sender, args) => { text.Text = string.Empty + text.Text; };
            text.Hint = string.Empty + text.Hint;
        }

        public void Include(EditText view)
        {
            view.TextChanged += (s, e) => { view.Text = string.Empty + view.Text; };
            view.Hint = string.Empty + view.Hint;
        }

        public void Include(CompoundButton compoundButton)
        {
            compoundButton.CheckedChange += (sender, args) => { compoundButton.Checked = !compoundButton.Checked; };
        }

        public void Include(SeekBar seekBar)
        {
            seekBar.ProgressChanged += (sender, args) => { seekBar.Progress = seekBar.Progress + 1; };
        }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (s, e) =>
                                             {
                                                 // Reads every property of the event args so each is
                                                 // referenced.
                                                 var value = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);
                                             };
        }

        public void Include(ToggleButton toggleButton)
        {
            toggleButton.CheckedChange += (sender, args) => { toggleButton.Checked = !toggleButton.Checked; };
        }

        public void Include(ICommand command)
        {
            // Subscribes to CanExecuteChanged and references both CanExecute and Execute.
            command.CanExecuteChanged += (s, e) =>
            {
                if (command.CanExecute(null))
                    command.Execute(null);
            };            
        }
    }
}
