// Stand-in for Android's Android.Widget layouts and simple widgets (text, buttons, check boxes,
// images, seek bar) and Android.Text (TextChangedEventArgs, Html). A widget keeps its state
// (text, hint, checked, progress) and raises its change events; inflated from XML it reads
// android:text, android:hint, android:checked, android:max and android:progress. A touch on a seek
// bar moves its thumb.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public float WeightSum { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            /// <summary>
            /// The weight argument is dropped here, whereas Android keeps it in the layout
            /// parameters' Weight field.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
            }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class TextView : View
    {
        private string _text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            if (attrs != null)
            {
                _text = Resources.ResolveText(attrs.GetAttributeValue(AndroidNamespace, "text")) ?? string.Empty;
                Hint = Resources.ResolveText(attrs.GetAttributeValue(AndroidNamespace, "hint"));
            }
        }

        /// <summary>Setting a different text raises TextChanged.</summary>
        public string Text
        {
            get => _text;
            set
            {
                var old = _text;
                _text = value ?? string.Empty;
                // Only a real change raises TextChanged, whereas Android notifies its text
                // watchers on every set, even with the same text.
                if (_text != old)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs());
                }
            }
        }

        public string Hint { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>A click toggles Checked; a change of Checked raises CheckedChange.</summary>
    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _checked = attrs?.GetAttributeValue(AndroidNamespace, "checked") == "true";
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
                }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            // The click always counts as handled, whereas Android's CompoundButton returns true
            // only when a click listener ran.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ProgressBar : View
    {
        private int _progress;

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs != null)
            {
                Max = int.Parse(attrs.GetAttributeValue(AndroidNamespace, "max") ?? "100", CultureInfo.InvariantCulture);
                _progress = int.Parse(attrs.GetAttributeValue(AndroidNamespace, "progress") ?? "0", CultureInfo.InvariantCulture);
            }
        }

        public int Max { get; set; } = 100;

        /// <summary>Kept within 0..Max.</summary>
        public int Progress
        {
            get => _progress;
            set
            {
                var progress = Math.Max(0, Math.Min(value, Max));
                if (progress != _progress)
                {
                    _progress = progress;
                    OnProgressChanged(progress);
                }
            }
        }

        internal virtual void OnProgressChanged(int progress)
        {
        }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>A finger on the bar moves the thumb there: X across the bar's width is 0..Max.</summary>
        public override bool OnTouchEvent(Android.Views.MotionEvent e)
        {
            if (Enabled && Width > 0)
            {
                // X is mapped over the full width, with no allowance for padding or thumb offset
                // as Android makes.
                Progress = (int)Math.Round(e.GetX() * Max / Width);
            }
            return true;
        }

        internal override void OnProgressChanged(int progress)
        {
            // The event arguments carry nothing, unlike Xamarin's, which give the seek bar, the
            // progress and whether the user moved it.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs());
        }

        public class ProgressChangedEventArgs : EventArgs
        {
        }
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public class TextChangedEventArgs : EventArgs
    {
    }

    public static class Html
    {
        /// <summary>The text of the HTML: line breaks and paragraphs become new lines, tags go, entities are decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source ?? string.Empty, @"\s+", " ");
            text = Regex.Replace(text, @"<\s*(br|/p|/div)\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            // Only plain text comes back, whereas Android keeps bold, links and other formatting
            // as spans.
            return new Java.Lang.CharSequence(WebUtility.HtmlDecode(text).Trim());
        }
    }
}
