/*
 * Builds a read-only catalogue of purchasable features once, choosing its entries by the app
 * edition, and maps product enum values to store product IDs read from their Description
 * attributes. Purchase state is not kept here: HasPurchased and SetPurchased go to the
 * ISettingsManager resolved from the Mvx container, keyed by those product ID strings.
 * GetMaxPurchasedProduct walks the catalogue, asks the settings manager about each product and
 * keeps the one with the highest enum value, which Edition can then turn into an
 * ApplicationEdition. PriceReceived is a shared flag that the static constructor clears and
 * callers may set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cirrious.CrossCore;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.InAppPurchase
{
    public enum PurchaseType
    {
        Consumable,
        NonConsumable,
        AutoRenewSubscription,
        FreeSubscription,
        NonRenewableSubscription
    }

    /// <summary>
    /// Numeric values order the products, because GetMaxPurchasedProduct compares them with &gt;,
    /// so a higher number counts as the higher product. Each member except None carries its store
    /// product ID in a Description attribute, which ProductId returns.
    /// </summary>
    public enum PurchaseProductType
    {
        None = 0,

        [Description("com.imsidesign.turboviewer.iap.turboviewerx")]
        TurboViewerXUpgrade = 1,

        [Description("com.imsidesign.turboviewer.iap.turboviewer_pro")]
        TurboViewerProUpgrade = 2,

        [Description("com.imsidesign.turbosite.iap.tubositeplus.m")]
        TurboSitePlusMonthSubscription = 11,

        [Description("com.imsidesign.turbosite.iap.tubositeplus.year")]
        TurboSitePlusYearSubscription = 12,

        [Description("com.imsidesign.turbosite.iap.tubositepro.m")]
        TurboSiteProMonthSubscription = 21,

        [Description("com.imsidesign.turbosite.iap.tubositepro.year")]
        TurboSiteProYearSubscription = 22,
    }

    public static class FeatureSet
    {
		/// <summary>
		/// Runs once before FeatureSet is first used. The viewer edition check is tested before the
		/// site check, and an edition supporting neither gets an empty catalogue rather than null,
		/// so Features is never null once this has run.
		/// </summary>
		static FeatureSet ()
		{
			if (AppEdition.IsUpgradeSupportedViewer) {
				List<Feature> features = new List<Feature> () {
					new Feature () {
						Name = "TurboViewX upgrade",
						Description = "No advertising, Layers On/Off support, View Layouts",
						ProductType = PurchaseProductType.TurboViewerXUpgrade,
						Type = PurchaseType.NonConsumable
					},
					new Feature () {
						Name = "TurboViewPro upgrade",
						Description = "No advertising, Layers On/Off support, View Layouts,3D Shade modes, Perspective View, X-ray, materials,Perspective, Open 20+ formats (DWF, 3DS, SKP...",
						ProductType = PurchaseProductType.TurboViewerProUpgrade ,
						Type = PurchaseType.NonConsumable
					},
				};
				// Wrapping the list in a ReadOnlyCollection stops callers from adding or removing
				// entries through Features.
				Features = new ReadOnlyCollection<Feature> (features);
			} else if (AppEdition.IsUpgradeSupportedSite) {
				List<Feature> features = new List<Feature> () {
                    new Feature () {
						Name = "TurboView Plus M",
						Description = "Unlimited Geomarks, Save Notes and Markups, Generate PDF Reports",
						ProductType = PurchaseProductType. TurboSitePlusMonthSubscription,
						Type = PurchaseType.AutoRenewSubscription
					},
					new Feature () {
						Name = "TurboView Plus Y",
						Description = "Unlimited Geomarks, Save Notes and Markups, Generate PDF Reports",
						ProductType = PurchaseProductType.TurboSitePlusYearSubscription,
						Type = PurchaseType.AutoRenewSubscription
					},
					new Feature () {
						Name = "TurboSite Pro M",
						Description = "Full feature Set, Unlimited Geomarks, Save Notes and Markups, Full 2D and 3D support, Perspective, Open 20+ CAD formats, 3D PDF, Video conferencingGenerate PDF Reports",
						ProductType = PurchaseProductType.TurboSiteProMonthSubscription  ,
						Type = PurchaseType.AutoRenewSubscription
					},
                    new Feature () {
                        Name = "TurboSite Pro Y",
                        Description = "Full feature Set, Unlimited Geomarks, Save Notes and Markups, Full 2D and 3D support, Perspective, Open 20+ CAD formats, 3D PDF, Video conferencingGenerate PDF Reports",
                        ProductType = PurchaseProductType.TurboSiteProYearSubscription  ,
                        Type = PurchaseType.AutoRenewSubscription
                    },
				};
				Features = new ReadOnlyCollection<Feature> (features);
			}
			else {
				List<Feature> features = new List<Feature> ();
				Features = new ReadOnlyCollection<Feature> (features);
			}
			PriceReceived = false;
		}
		/// <summary>
		/// The product list for the current edition, set only by the static constructor; every
		/// lookup below iterates it.
		/// </summary>
		public static ReadOnlyCollection<Feature> Features {
			get;
			private set;
		}
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.InAppPurchase.FeatureSet"/> price received.
		/// </summary>
		/// <value><c>true</c> if price received; otherwise, <c>false</c>.</value>
		public static bool PriceReceived { get; set; }

		/// <summary>
		/// Determines if the specified product is purchased.
		/// </summary>
		/// <returns><c>true</c>, if the product was purchased, <c>false</c> otherwise.</returns>
		/// <param name="product">Product.</param>
		public static bool HasPurchased(PurchaseProductType product){
			// ProductId turns the enum into its ID string; None has no attribute and gives an
			// empty string, which is passed to the settings manager as it is.
			bool ret = Mvx.Resolve<ISettingsManager> ().HasPurchased (ProductId(product));
			return ret;
		}

        /// <summary>
        /// Records the purchase under the raw product ID string, so that string must match what
        /// ProductId returns for HasPurchased to see the purchase later.
        /// </summary>
        public static void SetPurchased(string productId, DateTime purchaseDate)
        {
            Mvx.Resolve<ISettingsManager>().Purchase(productId);
        }

		[NotNull]
		public static List<string> GetProductIds(){
			// The order follows the Features list; an empty catalogue gives an empty list rather
			// than null.
			return Features.Select(f=>f.ProductType.ProductId()).ToList();
		}

		public static Feature GetFeatureByProduct(PurchaseProductType product){
			// Returns null when the product is not in the current edition's catalogue, for example
			// None, or a site subscription while the viewer catalogue is loaded.
			return Features.FirstOrDefault(f=>f.ProductType.Equals(product));
		}
			
		/// <summary>
		/// Get ProductID which matches SKU in GooglePlayConsole and App Store
		/// </summary>
		/// <returns>Product ID to use with In App Billing API calls on device</returns>
		/// <param name="product">Product value constant to use.</param>
		public static string ProductId(this PurchaseProductType product) 
		{
			// Reads the DescriptionAttribute from the enum field named by product. For example,
			// TurboViewerProUpgrade yields the string in its attribute, while None has no
			// attribute and falls through to an empty string.
			var attributes = product.GetType().GetField(product.ToString()).GetCustomAttributes (typeof(DescriptionAttribute), false) as
			                      DescriptionAttribute[];
			if (attributes != null && attributes.Any())
				return attributes[0].Description;
			return string.Empty;
		}
			
    
		/// <summary>
		/// Monthly and yearly subscriptions of one tier map to the same edition; None and unknown
		/// values give Viewer.
		/// </summary>
		public static ApplicationEdition Edition(this PurchaseProductType product)
		{
			PurchaseProductType value = product;
			switch (value) {
			case PurchaseProductType.TurboViewerXUpgrade:
				return ApplicationEdition.ViewerX;
			case PurchaseProductType.TurboViewerProUpgrade:
				return ApplicationEdition.ViewerPro;
			case PurchaseProductType.TurboSitePlusMonthSubscription:
			case PurchaseProductType.TurboSitePlusYearSubscription:
				return ApplicationEdition.SitePlus;
			case PurchaseProductType.TurboSiteProMonthSubscription:
			case PurchaseProductType.TurboSiteProYearSubscription:
				return ApplicationEdition.SitePro;
			default:
				return ApplicationEdition.Viewer;
			}
		}

		/// <summary>
		/// Gets the max purchased product.
		/// </summary>
		/// <returns>The max purchased product.</returns>
		public static PurchaseProductType GetMaxPurchasedProduct()
		{
			// Starting at None (0) means None is returned when nothing in the catalogue has been
			// purchased.
			PurchaseProductType type = PurchaseProductType.None;

			// Only products in the current catalogue are checked, and each one costs a settings
			// manager lookup through HasPurchased.
			foreach (var productType in Features.Select (f => f.ProductType)
				.Where (HasPurchased)) {
				// Example: with TurboSitePlusYearSubscription (12) and
				// TurboSiteProMonthSubscription (21) both purchased, 21 wins. In a viewer
				// catalogue, TurboViewerProUpgrade (2) beats TurboViewerXUpgrade (1).
				if (productType > type)
					type = productType;
			}
			return type;
		}
	}
}
