// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.Views.MvxListItemView: one item of a list, its template
// inflated with bindings to the item.
using Android.Content;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Bindings;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxListItemView : FrameLayout, IMvxBindingContextOwner
    {
        /// <summary>
        /// Without a template (id 0) the item shows as a text view with the item's text.
        /// </summary>
        public MvxListItemView(Context context, int templateId, object dataContext) : base(context)
        {
            TemplateId = templateId;
            var bindingContext = new MvxAndroidBindingContext(context, dataContext);
            BindingContext = bindingContext;
            if (templateId != 0)
            {
                bindingContext.BindingInflate(templateId, this);
                return;
            }
            var text = new TextView(context);
            AddView(text);
            var binding = new MvxBinding(text, new MvxBindingDescription { TargetName = "Text", SourcePath = "" }, null, null, null);
            bindingContext.RegisterBinding(binding);
        }

        public int TemplateId { get; private set; }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }
    }
}
