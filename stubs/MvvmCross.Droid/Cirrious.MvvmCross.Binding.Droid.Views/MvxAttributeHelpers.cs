// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.Views.MvxAttributeHelpers: reads layout ids (such as
// local:MvxItemTemplate="@layout/x") from a view's attributes.
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Binding.Droid.ResourceHelpers;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public static class MvxAttributeHelpers
    {
        /// <summary>
        /// The layout id of local:MvxItemTemplate; 0 when the view has none.
        /// </summary>
        public static int ReadListItemTemplateId(Context context, IAttributeSet attrs)
        {
            IMvxAndroidBindingResource resource = MvxSingleton<IMvxAndroidBindingResource>.Instance;
            return ReadAttributeValue(context, attrs, resource.ListViewStylableGroupId, resource.ListItemTemplateId);
        }

        /// <summary>
        /// The resource id held by the attribute at that index of the styleable group; 0 when absent.
        /// </summary>
        public static int ReadAttributeValue(Context context, IAttributeSet attrs, int[] groupId, int requiredAttributeId)
        {
            TypedArray typedArray = context.ObtainStyledAttributes(attrs, groupId);
            try
            {
                return typedArray.GetResourceId(requiredAttributeId, 0);
            }
            finally
            {
                typedArray.Recycle();
            }
        }
    }
}
