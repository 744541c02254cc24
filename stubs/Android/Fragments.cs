// Stand-in for the Android Support v4 library's Android.Support.V4.App: FragmentActivity, Fragment,
// DialogFragment, FragmentManager, FragmentTransaction and FragmentStatePagerAdapter.
// A fragment follows its host's state (the activity, or the parent fragment for a child manager):
// 1 created (OnAttach, OnCreate), 2 view (OnCreateView - its view goes into the container view with
// the transaction's id -, OnViewCreated, OnActivityCreated), 3 started, 4 resumed; and back down
// (OnPause, OnStop, OnDestroyView - its view leaves the container -, OnDestroy, OnDetach).
// Commit runs the transaction on the UI thread's next turn, as on Android (ExecutePendingTransactions
// runs it at once). A DialogFragment shows the dialog from OnCreateDialog while it is started.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.App.StandIn;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        private FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager => _fragmentManager ??= new FragmentManager(this, null);

        internal override void DispatchFragments(int state)
        {
            SupportFragmentManager.Dispatch(state);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        private FragmentManager _childFragmentManager;

        internal int State { get; private set; }

        internal int ContainerId { get; set; }

        /// <summary>The container given directly (by a pager adapter) instead of by id.</summary>
        internal Android.Views.ViewGroup Container { get; set; }

        public FragmentActivity Activity { get; private set; }

        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(null, this);

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        public Android.Views.View View { get; private set; }

        public Resources Resources => (Activity ?? throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity")).Resources;

        public virtual void OnAttach(Activity activity)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        internal virtual LayoutInflater GetLayoutInflater()
        {
            return LayoutInflater.From(Activity);
        }

        /// <summary>Runs the lifecycle calls between the current state and the target; children follow.</summary>
        internal void MoveToState(int target)
        {
            if (target < State)
            {
                _childFragmentManager?.Dispatch(target);
            }
            if (State < 1 && target >= 1)
            {
                Activity = FragmentManager.Activity;
                OnAttach(Activity);
                OnCreate(null);
                State = 1;
            }
            if (State < 2 && target >= 2)
            {
                var container = Container ?? (ContainerId == 0 ? null : FragmentManager.FindContainer(ContainerId, this));
                View = OnCreateView(GetLayoutInflater(), container, null);
                if (View != null)
                {
                    container?.AddView(View);
                    OnViewCreated(View, null);
                }
                OnActivityCreated(null);
                State = 2;
            }
            if (State < 3 && target >= 3)
            {
                OnStart();
                State = 3;
            }
            if (State < 4 && target >= 4)
            {
                OnResume();
                State = 4;
            }
            if (State > 3 && target < 4)
            {
                OnPause();
                State = 3;
            }
            if (State > 2 && target < 3)
            {
                OnStop();
                State = 2;
            }
            if (State > 1 && target < 2)
            {
                OnDestroyView();
                (View?.Parent as Android.Views.ViewGroup)?.RemoveView(View);
                View = null;
                State = 1;
            }
            if (State > 0 && target < 1)
            {
                OnDestroy();
                OnDetach();
                Activity = null;
                State = 0;
            }
            if (target >= State)
            {
                _childFragmentManager?.Dispatch(State);
            }
        }
    }

    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;
        private bool _dismissed;

        public Dialog Dialog { get; private set; }

        /// <summary>
        /// Style and theme are ignored in this stub, unlike the Support library, where they are
        /// kept and used for the dialog the fragment builds.
        /// </summary>
        public void SetStyle(int style, int theme)
        {
        }

        public void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        /// <summary>Dismisses the dialog and removes the fragment.</summary>
        public void Dismiss()
        {
            if (_dismissed)
            {
                return;
            }
            _dismissed = true;
            Dialog?.Dismiss();
            FragmentManager?.BeginTransaction().Remove(this).Commit();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (View != null)
            {
                Dialog.SetContentView(View);
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            Dialog?.Show();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null)
            {
                _dismissed = true;
                Dialog.Dismiss();
                Dialog = null;
            }
        }

        /// <summary>The dialog is made before the view, as on Android; closing it dismisses the fragment.</summary>
        internal override LayoutInflater GetLayoutInflater()
        {
            Dialog = OnCreateDialog(null);
            Dialog.DismissEvent += (sender, args) => Dismiss();
            return base.GetLayoutInflater();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly Queue<FragmentTransaction> _pending = new Queue<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            _activity = activity;
            ParentFragment = parent;
        }

        /// <summary>The added fragments; null while there are none (as the Support library of the time).</summary>
        public IList<Fragment> Fragments => _added.Count == 0 ? null : _added.ToList();

        internal FragmentActivity Activity => ParentFragment?.Activity ?? _activity;

        internal Fragment ParentFragment { get; }

        internal int State { get; private set; }

        internal IEnumerable<Fragment> Added => _added;

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return _added.LastOrDefault(fragment => fragment.Tag == tag);
        }

        public bool ExecutePendingTransactions()
        {
            var ran = false;
            while (true)
            {
                FragmentTransaction transaction;
                lock (_pending)
                {
                    if (_pending.Count == 0)
                    {
                        return ran;
                    }
                    transaction = _pending.Dequeue();
                }
                transaction.Run();
                ran = true;
            }
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            lock (_pending)
            {
                _pending.Enqueue(transaction);
            }
            Phone.UiThread.Post(_ => ExecutePendingTransactions(), null);
        }

        internal void Dispatch(int state)
        {
            State = state;
            foreach (var fragment in _added.ToList())
            {
                fragment.MoveToState(state);
            }
        }

        internal void AddFragment(Fragment fragment, int containerId, Android.Views.ViewGroup container, string tag)
        {
            if (_added.Contains(fragment))
            {
                throw new InvalidOperationException("Fragment already added: " + fragment.GetType().Name);
            }
            fragment.Tag = tag ?? fragment.Tag;
            fragment.ContainerId = containerId;
            fragment.Container = container;
            fragment.FragmentManager = this;
            _added.Add(fragment);
            try
            {
                fragment.MoveToState(State);
            }
            catch
            {
                // A fragment that cannot come up (e.g. no container) is not kept, so it does not fail again.
                _added.Remove(fragment);
                fragment.FragmentManager = null;
                throw;
            }
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (_added.Remove(fragment))
            {
                fragment.MoveToState(0);
                fragment.FragmentManager = null;
            }
        }

        internal Android.Views.ViewGroup FindContainer(int id, Fragment fragment)
        {
            var root = ParentFragment != null ? ParentFragment.View : Activity?.Content;
            return root?.FindViewById(id) as Android.Views.ViewGroup ?? throw new InvalidOperationException(
                "No view found for id 0x" + id.ToString("x") + " (" + (Phone.Resources.EntryNameOrNull(id) ?? "unknown") + ") for fragment " + fragment.GetType().Name);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentFade = 4099;
        public const int TransitFragmentClose = 8194;
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();
        private bool _committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            return Operation(() => _manager.AddFragment(fragment, containerViewId, null, tag));
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            return Add(0, fragment, tag);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        /// <summary>Removes the fragments in that container, then adds this one.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            return Operation(() =>
            {
                foreach (var old in _manager.Added.Where(f => f.ContainerId == containerViewId && f != fragment).ToList())
                {
                    _manager.RemoveFragment(old);
                }
                if (!_manager.Added.Contains(fragment))
                {
                    _manager.AddFragment(fragment, containerViewId, null, tag);
                }
            });
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            return Operation(() => _manager.RemoveFragment(fragment));
        }

        /// <summary>
        /// The animations are not recorded in this stub, unlike the Support library, which plays
        /// them as the transaction's fragments enter and leave.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit)
        {
            return this;
        }

        /// <summary>
        /// The transition is likewise ignored here, where Android animates the transaction with it.
        /// </summary>
        public FragmentTransaction SetTransition(int transit)
        {
            return this;
        }

        public int Commit()
        {
            if (_committed)
            {
                throw new InvalidOperationException("commit already called");
            }
            _committed = true;
            _manager.Enqueue(this);
            return -1;
        }

        internal void Run()
        {
            foreach (var operation in _operations)
            {
                operation();
            }
        }

        private FragmentTransaction Operation(Action operation)
        {
            _operations.Add(operation);
            return this;
        }
    }

    /// <summary>Each page is the fragment GetItem gives, added to the activity's manager inside the pager.</summary>
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        private readonly FragmentManager _fragmentManager;

        public FragmentStatePagerAdapter(FragmentManager fm)
        {
            _fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            if (fragment != null)
            {
                // The fragment is added at once here, not through a transaction committed in
                // FinishUpdate as in the Support library's adapter.
                _fragmentManager.AddFragment(fragment, container.Id, container, null);
            }
            return fragment;
        }

        public override void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object item)
        {
            // Removal keeps no saved state in this stub, unlike the Support library's adapter,
            // which saves the fragment's state and restores it when the page is instantiated
            // again.
            if (item is Fragment fragment)
            {
                _fragmentManager.RemoveFragment(fragment);
            }
        }
    }
}
