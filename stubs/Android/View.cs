// Stand-in for Android's Android.Views: View and ViewGroup form a real tree (ids, visibility, click and
// touch events, attach to the window with a size), MotionEvent (one pointer; made with
// MotionEvent.Obtain), GestureDetector (down, scroll, single tap up, double tap), and the options menu.
// Nothing is measured or drawn: a view attached to an activity's window gets its LayoutParameters'
// size in pixels, or its parent's size; the window is the screen (Phone's DisplayMetrics).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public interface IViewParent
    {
    }

    public class View : Java.Lang.Object
    {
        internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>Reads android:id, android:visibility, android:enabled and android:contentDescription.</summary>
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context)
        {
            if (attrs == null)
            {
                return;
            }
            var id = attrs.GetAttributeValue(AndroidNamespace, "id");
            if (id != null)
            {
                Id = Resources.ResolveId(id);
            }
            var visibility = attrs.GetAttributeValue(AndroidNamespace, "visibility");
            if (visibility != null)
            {
                Visibility = Enum.Parse<ViewStates>(visibility, true);
            }
            Enabled = attrs.GetAttributeValue(AndroidNamespace, "enabled") != "false";
            ContentDescription = Resources.ResolveText(attrs.GetAttributeValue(AndroidNamespace, "contentDescription"));
        }

        public View(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Context = Android.App.StandIn.Phone.App;
        }

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public int Id { get; set; } = -1;

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Selected { get; set; }

        public bool Focusable { get; set; }

        public bool Clickable { get; set; }

        public bool HorizontalScrollBarEnabled { get; set; }

        public string ContentDescription { get; set; }

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsAttachedToWindow { get; private set; }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public View FindViewById(int id)
        {
            return FindView(id);
        }

        public virtual bool PerformClick()
        {
            if (Click == null)
            {
                return false;
            }
            Click(this, EventArgs.Empty);
            return true;
        }

        /// <summary>The Touch event first, then OnTouchEvent; coordinates are the view's own.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // Unlike Android, the Touch handler runs here even when the view is disabled, and its
            // arguments carry no MotionEvent. Handled starts true, as in Xamarin, so a handler
            // that leaves it unchanged ends the dispatch.
            if (Touch != null)
            {
                var args = new TouchEventArgs(true);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>A clickable view clicks when the finger goes up (disabled ones swallow the touch).</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Here any Up on a clickable, enabled view clicks, with no matching Down and wherever
            // the finger lifts. Android clicks only when the press began on the view and ends
            // inside it.
            var clickable = Clickable || Click != null;
            if (clickable && Enabled && e.Action == MotionEventActions.Up)
            {
                PerformClick();
            }
            return clickable;
        }

        public void Invalidate()
        {
        }

        public void RequestLayout()
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual View FindView(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>Attaches (with a size from LayoutParameters or the parent) or detaches the view and its children.</summary>
        internal void DispatchAttach(bool attached)
        {
            if (attached == IsAttachedToWindow)
            {
                return;
            }
            if (!attached)
            {
                DetachFromWindow();
                return;
            }
            var parent = Parent as View;
            var width = LayoutParameters?.Width ?? -1;
            var height = LayoutParameters?.Height ?? -1;
            AttachToWindow(width >= 0 ? width : parent?.Width ?? 0, height >= 0 ? height : parent?.Height ?? 0);
        }

        internal void AttachToWindow(int width, int height)
        {
            IsAttachedToWindow = true;
            if (width != Width || height != Height)
            {
                int oldWidth = Width, oldHeight = Height;
                Width = width;
                Height = height;
                OnSizeChanged(width, height, oldWidth, oldHeight);
            }
            OnAttachedToWindow();
            DispatchToChildren(true);
        }

        internal void DetachFromWindow()
        {
            DispatchToChildren(false);
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
        }

        internal virtual void DispatchToChildren(bool attached)
        {
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            AddView(child, -1);
        }

        /// <summary>Index -1 appends. A view can have one parent only, as on Android.</summary>
        public virtual void AddView(View child, int index)
        {
            // Android throws IllegalStateException here; this stub throws
            // InvalidOperationException with the same message.
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. Call RemoveView on the child's parent first.");
            }
            _children.Insert(index < 0 ? _children.Count : index, child);
            child.Parent = this;
            if (IsAttachedToWindow)
            {
                child.DispatchAttach(true);
            }
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.DispatchAttach(false);
                child.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            while (_children.Count > 0)
            {
                RemoveView(_children[_children.Count - 1]);
            }
        }

        /// <summary>
        /// Never consulted here, because ViewGroup does not route touches to its children. A touch
        /// dispatched to a group reaches only the group itself, unlike Android.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent e)
        {
            return false;
        }

        internal override View FindView(int id)
        {
            var found = base.FindView(id);
            for (var i = 0; found == null && i < _children.Count; i++)
            {
                found = _children[i].FindView(id);
            }
            return found;
        }

        internal override void DispatchToChildren(bool attached)
        {
            foreach (var child in _children.ToArray())
            {
                child.DispatchAttach(attached);
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    /// <summary>A touch with one pointer (id 0).</summary>
    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float _x;
        private readonly float _y;

        private MotionEvent(long eventTime, MotionEventActions action, float x, float y)
        {
            EventTime = eventTime;
            Action = action;
            _x = x;
            _y = y;
        }

        public MotionEventActions Action { get; }

        /// <summary>Milliseconds, on the same clock as Obtain's downTime.</summary>
        public long EventTime { get; }

        public int PointerCount => 1;

        /// <summary>
        /// downTime and metaState are ignored, so the event exposes neither.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(eventTime, action, x, y);
        }

        public float GetX() => _x;

        public float GetY() => _y;

        public float GetX(int pointerIndex) => Pointer(pointerIndex, _x);

        public float GetY(int pointerIndex) => Pointer(pointerIndex, _y);

        public int GetPointerId(int pointerIndex) => (int)Pointer(pointerIndex, 0);

        private static float Pointer(int index, float value)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "pointerIndex out of range");
            }
            return value;
        }
    }

    /// <summary>
    /// Android's gesture rules, simplified: Down reports OnDown (and OnDoubleTap when it comes within
    /// 300 ms and 100 px of the previous tap), Move beyond 8 px reports OnScroll, Up after no scroll
    /// reports OnSingleTapUp; events of a double tap go to OnDoubleTapEvent.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        /// <summary>
        /// These limits are raw pixels here. Android takes 8 dp, 100 dp and 300 ms from
        /// ViewConfiguration and scales the two distances by the screen density.
        /// </summary>
        private const int TouchSlop = 8;
        private const int DoubleTapSlop = 100;
        private const int DoubleTapTimeout = 300;
        private readonly IOnGestureListener _listener;
        private IOnDoubleTapListener _doubleTapListener;
        private MotionEvent _currentDown;
        private MotionEvent _previousUp;
        private MotionEvent _last;
        private bool _inTapRegion;
        private bool _doubleTapping;

        public GestureDetector(IOnGestureListener listener)
        {
            _listener = listener;
            _doubleTapListener = listener as IOnDoubleTapListener;
        }

        public void SetOnDoubleTapListener(IOnDoubleTapListener listener)
        {
            _doubleTapListener = listener;
        }

        /// <summary>
        /// OnFling, OnLongPress, OnShowPress and OnSingleTapConfirmed are never called by this
        /// stub, unlike Android's detector.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            var handled = false;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    if (_doubleTapListener != null && _currentDown != null && _previousUp != null
                        && e.EventTime - _previousUp.EventTime <= DoubleTapTimeout && Near(_currentDown, e, DoubleTapSlop))
                    {
                        _doubleTapping = true;
                        handled |= _doubleTapListener.OnDoubleTap(_currentDown);
                        handled |= _doubleTapListener.OnDoubleTapEvent(e);
                    }
                    _currentDown = _last = e;
                    _inTapRegion = true;
                    handled |= _listener.OnDown(e);
                    break;
                case MotionEventActions.Move:
                    if (_doubleTapping)
                    {
                        handled |= _doubleTapListener.OnDoubleTapEvent(e);
                    }
                    else if (_currentDown != null && (!_inTapRegion || !Near(_currentDown, e, TouchSlop)))
                    {
                        handled = _listener.OnScroll(_currentDown, e, _last.GetX() - e.GetX(), _last.GetY() - e.GetY());
                        _inTapRegion = false;
                        _last = e;
                    }
                    break;
                case MotionEventActions.Up:
                    if (_doubleTapping)
                    {
                        handled |= _doubleTapListener.OnDoubleTapEvent(e);
                    }
                    else if (_inTapRegion)
                    {
                        handled = _listener.OnSingleTapUp(e);
                    }
                    _previousUp = e;
                    _doubleTapping = false;
                    break;
                case MotionEventActions.Cancel:
                    _doubleTapping = false;
                    _inTapRegion = false;
                    break;
            }
            return handled;
        }

        private static bool Near(MotionEvent a, MotionEvent b, int slop)
        {
            float dx = a.GetX() - b.GetX(), dy = a.GetY() - b.GetY();
            return dx * dx + dy * dy <= slop * slop;
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDown(MotionEvent e) => false;

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;

            public virtual void OnLongPress(MotionEvent e)
            {
            }

            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;

            public virtual void OnShowPress(MotionEvent e)
            {
            }

            public virtual bool OnSingleTapUp(MotionEvent e) => false;

            public virtual bool OnDoubleTap(MotionEvent e) => false;

            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;

            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
        }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        int Size();
        IMenuItem GetItem(int index);
    }

    public interface IMenuItem
    {
        Java.Lang.ICharSequence TitleFormatted { get; }
    }

    /// <summary>The options menu an activity fills in OnCreateOptionsMenu, kept in order.</summary>
    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<(int Order, IMenuItem Item)> _items = new List<(int, IMenuItem)>();

        /// <summary>
        /// groupId and itemId are ignored, so items keep only their title and order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { TitleFormatted = new Java.Lang.CharSequence(title) };
            var index = _items.FindIndex(entry => entry.Order > order);
            _items.Insert(index < 0 ? _items.Count : index, (order, item));
            return item;
        }

        public int Size() => _items.Count;

        public IMenuItem GetItem(int index) => _items[index].Item;

        private sealed class MenuItem : Java.Lang.Object, IMenuItem
        {
            public Java.Lang.ICharSequence TitleFormatted { get; set; }
        }
    }
}
