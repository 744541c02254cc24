// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Views.IMvxAndroidView: an activity that shows a view model.
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
    public interface IMvxAndroidView
    {
        IMvxViewModel ViewModel { get; set; }
    }
}
