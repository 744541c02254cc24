// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.Views.MvxImageView: an image view whose bindable ImageUrl
// names the image to show, loaded through the DownloadCache plug-in.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.DownloadCache;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxImageView : ImageView
    {
        private string _imageUrl;

        public MvxImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// A file path or "res:" resource; setting it loads the image into Bitmap (null when there is none).
        /// </summary>
        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                _imageUrl = value;
                Bitmap = string.IsNullOrEmpty(value) ? null : Mvx.Resolve<IMvxLocalFileImageLoader<Bitmap>>().Load(value);
            }
        }

        /// <summary>
        /// The image shown (the stand-in phone keeps it without drawing it).
        /// </summary>
        public Bitmap Bitmap { get; private set; }
    }
}
