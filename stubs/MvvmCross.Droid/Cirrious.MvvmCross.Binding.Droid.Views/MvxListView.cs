// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.Views.MvxListView and MvxGridView: list views with a
// bindable ItemsSource shown through local:MvxItemTemplate, and ItemClick as a bindable command given the clicked item.
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            base.Adapter = new MvxAdapter(context, MvxAttributeHelpers.ReadListItemTemplateId(context, attrs));
            base.ItemClick += (sender, args) => MvxAdapterCommands.Execute(Adapter, ItemClick, args.Position);
        }

        public new IMvxAdapter Adapter
        {
            get { return base.Adapter as IMvxAdapter; }
        }

        public IEnumerable ItemsSource
        {
            get { return Adapter.ItemsSource; }
            set { Adapter.ItemsSource = value; }
        }

        /// <summary>
        /// Runs, on a click, with the clicked item when it can execute with it.
        /// </summary>
        public new ICommand ItemClick { get; set; }
    }

    public class MvxGridView : GridView
    {
        public MvxGridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            base.Adapter = new MvxAdapter(context, MvxAttributeHelpers.ReadListItemTemplateId(context, attrs));
            base.ItemClick += (sender, args) => ExecuteCommandOnItem(ItemClick, args.Position);
        }

        public new IMvxAdapter Adapter
        {
            get { return base.Adapter as IMvxAdapter; }
        }

        public IEnumerable ItemsSource
        {
            get { return Adapter.ItemsSource; }
            set { Adapter.ItemsSource = value; }
        }

        /// <summary>
        /// Runs, on a click, with the clicked item when it can execute with it (ExecuteCommandOnItem decides).
        /// </summary>
        public new ICommand ItemClick { get; set; }

        protected virtual void ExecuteCommandOnItem(ICommand command, int position)
        {
            MvxAdapterCommands.Execute(Adapter, command, position);
        }
    }

    internal static class MvxAdapterCommands
    {
        /// <summary>
        /// Nothing runs without a command, without an item at the position, or when CanExecute(item) is false.
        /// </summary>
        public static void Execute(IMvxAdapter adapter, ICommand command, int position)
        {
            if (command == null)
            {
                return;
            }
            object item = adapter.GetRawItem(position);
            if (item == null || !command.CanExecute(item))
            {
                return;
            }
            command.Execute(item);
        }
    }
}
