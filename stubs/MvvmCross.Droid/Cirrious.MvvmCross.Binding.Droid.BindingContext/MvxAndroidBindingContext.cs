// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.BindingContext (MvxAndroidBindingContext and
// MvxBindingContextOwnerExtensions.BindingInflate): inflating a layout and binding its views to the data context.
using System;
using Android.Content;
using Android.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Binders.BindingDescriptions;

namespace Cirrious.MvvmCross.Binding.Droid.BindingContext
{
    public class MvxAndroidBindingContext : MvxBindingContext
    {
        private readonly Context _context;

        public MvxAndroidBindingContext(Context context, object dataContext) : base(dataContext)
        {
            _context = context;
        }

        /// <summary>
        /// Inflates the layout (attached to root when root is given, as LayoutInflater does); every view made from it
        /// gets the bindings of its MvxBind attribute, reading this context's data context.
        /// </summary>
        public View BindingInflate(int resourceId, ViewGroup root)
        {
            LayoutInflater inflater = LayoutInflater.From(_context);
            inflater.Factory = MvxViewTypeResolver.Instance;
            inflater.ViewCreated = (view, attrs) => MvxAndroidViewBinder.BindView(this, view, attrs);
            return inflater.Inflate(resourceId, root);
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            var context = owner.BindingContext as MvxAndroidBindingContext;
            if (context == null)
            {
                throw new InvalidOperationException("BindingInflate needs the binding context of an Android view (made in OnCreateView or EnsureBindingContextSet)");
            }
            return context.BindingInflate(resourceId, viewGroup);
        }
    }
}
