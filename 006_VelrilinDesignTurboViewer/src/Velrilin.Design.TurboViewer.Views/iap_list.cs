using System.Linq;
using Android.App;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Fragging;
using Velrilin.Design.TurboViewer.InAppPurchase;

namespace Velrilin.Design.TurboViewer.Views
{
    /// <summary>
    /// The in-app purchase list that every Buy button opens: the running edition's products from
    /// FeatureSet, each with the locked or unlocked sticker of its purchase state. Nothing here buys.
    /// </summary>
    [Activity]
    public class iap_list : MvxFragmentActivity
    {
        private const string _locked = "res:@drawable/feature_locked";
        private const string _unlocked = "res:@drawable/feature_unlocked";

        protected override void OnViewModelSet()
        {
            SetContentView(Resource.Layout.iaplist);
            var products = (MvxListView)FindViewById(Resource.Id.listProducts);
            products.ItemsSource = FeatureSet.Features
                .Select(f => new { f.Name, f.Description, State = FeatureSet.HasPurchased(f.ProductType) ? _unlocked : _locked })
                .ToList();
        }
    }
}
