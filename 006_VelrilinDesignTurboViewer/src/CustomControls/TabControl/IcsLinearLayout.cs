/*
 * A LinearLayout whose constructor passes the fixed ids in _ll and the given theme resource to
 * ObtainStyledAttributes, with no attribute set.
 */
using Android.Content;
using Android.Widget;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
    public class IcsLinearLayout : LinearLayout
    {
        private static readonly int[] _ll =
        {
            16843049,
            16843561,
            16843562
        };

        public IcsLinearLayout(Context context, int theme) : base(context)
        {
            context.ObtainStyledAttributes(null, _ll, theme, 0);
        }
    }
}
