using Android.Content;
using Android.Util;
using Android.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.PagerIndicator
{
    /// <summary>
    /// The row of page dots that layouts place under a view pager, by its class name.
    /// </summary>
    public class CirclePageIndicator : View
    {
        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
