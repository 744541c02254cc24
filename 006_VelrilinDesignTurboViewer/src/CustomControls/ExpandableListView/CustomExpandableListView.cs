/*
 * An ExpandableListView that works with MvvmCross binding. The constructor reads the group and
 * child template ids from XML attributes, sets up an ExpandableListViewAdapter and registers the
 * view as its own group click listener. Group clicks go to GroupClick with the group position.
 * Child clicks go to ItemClick with the raw child item, through a ChildClick handler that is
 * subscribed once, the first time either command is set. Expanding and collapsing are gated by
 * flags on the adapter.
 */
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.Attributes;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.ResourceHelpers;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.ExpandableListView
{
    public sealed class CustomExpandableListView : Android.Widget.ExpandableListView, Android.Widget.ExpandableListView.IOnGroupClickListener
    {
        private ICommand _itemClick;
        private ICommand _groupClick;
        private bool _itemClickOverloaded;

        public CustomExpandableListView(Context context, IAttributeSet attributeSet) : base(context, attributeSet)
        {
            // The group template comes from the list view's styleable group attribute and falls
            // back to ExpandableListGroupItemTemplateId when it is absent.
            var groupTemplateId = MvxAttributeHelpers.ReadAttributeValue(context, attributeSet, MvxSingleton<IMvxAndroidBindingResource>.Instance.ListViewStylableGroupId, AndroidBindingResource.Instance.ExpandableListGroupItemTemplateId);
            var childTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attributeSet);

            var adapter = new ExpandableListViewAdapter(context, this);

            // The adapter is attached before the template ids are set, so the ids must not be
            // needed while SetAdapter runs.
            SetAdapter(adapter);

            adapter.GroupTemplateId = groupTemplateId;
            adapter.ItemTemplateId = childTemplateId;

            SetOnGroupClickListener(this);
        }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get { return ThisAdapter.ItemsSource; }
            set { ThisAdapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return ThisAdapter.ItemTemplateId; }
            set { ThisAdapter.ItemTemplateId = value; }
        }

        public ICommand GroupClick
        {
            get { return _groupClick; }
            set
            {
                _groupClick = value;
                if (_groupClick != null)
                {
                    EnsureItemClickOverloaded();
                }
            }
        }

        public ICommand ItemClick
        {
            get { return _itemClick; }
            set
            {
                _itemClick = value;
                if (_itemClick != null)
                {
                    EnsureItemClickOverloaded();
                }
            }
        }

        /// <summary>
        /// Null if the adapter has been replaced by one of another type, and every member that
        /// reads ThisAdapter then throws a NullReferenceException.
        /// </summary>
        private ExpandableListViewAdapter ThisAdapter => ExpandableListAdapter as ExpandableListViewAdapter;

        public override bool ExpandGroup(int groupPosition)
        {
            // The adapter's GroupCollapseClick flag decides whether expansion is allowed; because
            // && short-circuits, base.ExpandGroup is never called when the flag is false and the
            // method returns false.
            return ThisAdapter.GroupCollapseClick && base.ExpandGroup(groupPosition);
        }

        public override bool CollapseGroup(int groupPosition)
        {
            // This works the same way, with GroupExpandClick deciding whether collapsing is
            // allowed.
            return ThisAdapter.GroupExpandClick && base.CollapseGroup(groupPosition);
        }

        /// <summary>
        /// Returning true consumes the click, so Android does not run its own expand or collapse;
        /// returning false when there is no command or it cannot run leaves the default toggle in
        /// place.
        /// </summary>
        public bool OnGroupClick(Android.Widget.ExpandableListView parent, View clickedView, int groupPosition, long id)
        {
            if (GroupClick == null)
            {
                return false;
            }
            if (!GroupClick.CanExecute(groupPosition))
            {
                return false;
            }
            GroupClick.Execute(groupPosition);
            return true;
        }

        /// <summary>
        /// Setting either command subscribes the handler once. The handler reads ItemClick when the
        /// event fires, so later reassignments take effect, and a null command just makes the
        /// handler return.
        /// </summary>
        private void EnsureItemClickOverloaded()
        {
            if (_itemClickOverloaded)
            {
                return;
            }
            _itemClickOverloaded = true;
            ChildClick += (sender, args) => ExecuteCommandOnItem(ItemClick, args.GroupPosition, args.ChildPosition);
        }


        /// <summary>
        /// Looks up the child item through the adapter, and does nothing if that lookup returns
        /// null or CanExecute is false.
        /// </summary>
        private void ExecuteCommandOnItem(ICommand command, int groupPosition, int position)
        {
            if (command == null)
            {
                return;
            }
            var dataContext = ThisAdapter.GetRawItem(groupPosition, position);
            if (dataContext == null)
            {
                return;
            }
            if (!command.CanExecute(dataContext))
            {
                return;
            }
            command.Execute(dataContext);
        }

    }
}
