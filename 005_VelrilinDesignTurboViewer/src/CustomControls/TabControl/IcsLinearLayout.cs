/*
 * A LinearLayout whose constructor queries the divider, show-dividers and divider-padding
 * attributes from the style resource it is given.
 */
using Android.Content;
using Android.Widget;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
	public class IcsLinearLayout : LinearLayout
	{
		static readonly int[] _ll = new[] { Android.Resource.Attribute.Divider, Android.Resource.Attribute.ShowDividers, Android.Resource.Attribute.DividerPadding };

		public IcsLinearLayout(Context context, int theme) : base(context)
		{
			context.ObtainStyledAttributes(null, _ll, theme, 0);
		}
	}
}
