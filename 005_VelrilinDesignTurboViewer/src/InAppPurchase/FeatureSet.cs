/*
 * Builds, once per process, a read-only catalog of purchasable products chosen by the app edition:
 * two one-time upgrades for the viewer edition, four auto-renewing subscriptions for the site
 * edition, or none. It also answers purchase queries against that catalog. Each product's store id
 * is read from the Description attribute on its PurchaseProductType enum member. Purchase state is
 * stored and read through the ISettingsManager resolved from the Mvx container, keyed by that id.
 * GetMaxPurchasedProduct picks the purchased catalog product with the highest enum value, and
 * Edition maps a product to the application edition it unlocks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Framework;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.InAppPurchase
{
    /// <summary>
    /// One catalog entry; the catalog built below sets name, description, product type and purchase
    /// type, and leaves LocalPrice null.
    /// </summary>
    public class Feature
    {
        [NotNull]
        public string Name { get; set; }

        public PurchaseProductType ProductType { get; set; }

        public string Description { get; set; }

        public string LocalPrice { get; set; }

        public PurchaseType Type { get; set; }
    }

    public static class FeatureSet
    {
        /// <summary>
        /// Runs once before the first use of FeatureSet; the viewer check comes first, so if both
        /// edition flags were true the viewer list would win.
        /// </summary>
        static FeatureSet()
        {
            if (AppEdition.IsUpgradeSupportedViewer)
            {
                var feats = new List<Feature>();
                feats.Add(new Feature { Name = "TurboViewX upgrade", Description = "No advertising, Layers On/Off support, View Layouts", ProductType = PurchaseProductType.TurboViewerXUpgrade, Type = PurchaseType.NonConsumable });
                feats.Add(new Feature { Name = "TurboViewPro upgrade", Description = "No advertising, Layers On/Off support, View Layouts,3D Shade modes, Perspective View, X-ray, materials,Perspective, Open 20+ formats (DWF, 3DS, SKP...", ProductType = PurchaseProductType.TurboViewerProUpgrade, Type = PurchaseType.NonConsumable });
                Features = new ReadOnlyCollection<Feature>(feats);
            }
            else if (AppEdition.IsUpgradeSupportedSite)
            {
                var feats = new List<Feature>();
                feats.Add(new Feature { Name = "TurboView Plus M", Description = "Unlimited Geomarks, Save Notes and Markups, Generate PDF Reports", ProductType = PurchaseProductType.TurboSitePlusMonthSubscription, Type = PurchaseType.AutoRenewSubscription });
                feats.Add(new Feature { Name = "TurboView Plus Y", Description = "Unlimited Geomarks, Save Notes and Markups, Generate PDF Reports", ProductType = PurchaseProductType.TurboSitePlusYearSubscription, Type = PurchaseType.AutoRenewSubscription });
                feats.Add(new Feature { Name = "TurboSite Pro M", Description = "Full feature Set, Unlimited Geomarks, Save Notes and Markups, Full 2D and 3D support, Perspective, Open 20+ CAD formats, 3D PDF, Video conferencingGenerate PDF Reports", ProductType = PurchaseProductType.TurboSiteProMonthSubscription, Type = PurchaseType.AutoRenewSubscription });
                feats.Add(new Feature { Name = "TurboSite Pro Y", Description = "Full feature Set, Unlimited Geomarks, Save Notes and Markups, Full 2D and 3D support, Perspective, Open 20+ CAD formats, 3D PDF, Video conferencingGenerate PDF Reports", ProductType = PurchaseProductType.TurboSiteProYearSubscription, Type = PurchaseType.AutoRenewSubscription });
                Features = new ReadOnlyCollection<Feature>(feats);
            }
            else
            {
                // An empty collection rather than null keeps GetProductIds returning an empty list
                // and GetMaxPurchasedProduct returning None.
                Features = new ReadOnlyCollection<Feature>(new List<Feature>());
            }

            PriceReceived = false;
        }

        public static ReadOnlyCollection<Feature> Features { get; private set; }

        public static bool PriceReceived { get; set; }

        /// <summary>
        /// Converts the enum to its store id with ProductId, so a member without a Description
        /// attribute is looked up under the empty-string key.
        /// </summary>
        public static bool HasPurchased(PurchaseProductType product)
        {
            return Mvx.Resolve<ISettingsManager>().HasPurchased(ProductId(product));
        }

        /// <summary>
        /// Marks the id as purchased directly, without checking that it belongs to the current
        /// catalog.
        /// </summary>
        public static void SetPurchased(string productId, System.DateTime purchaseDate)
        {
            Mvx.Resolve<ISettingsManager>().Purchase(productId);
        }
        
        [NotNull]
        public static List<string> GetProductIds()
        {
            // Ids come out in catalog order, one per feature.
            return Features.Select(f => ProductId(f.ProductType)).ToList();
        }

        public static Feature GetFeatureByProduct(PurchaseProductType product)
        {
            // Returns null when the product is not in this edition's catalog, for example a
            // subscription asked for in the viewer edition.
            return Features.FirstOrDefault(f => f.ProductType.Equals(product));
        }

        /// <summary>
        /// Extension method: reflection finds the enum field with the same name as the value and
        /// returns the text of its first DescriptionAttribute, or an empty string when there is
        /// none.
        /// </summary>
        public static string ProductId(this PurchaseProductType product)
        {
            var attributes = product.GetType().GetField(product.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (attributes != null && attributes.Any())
            {
                return attributes[0].Description;
            }
            return string.Empty;
        }

        /// <summary>
        /// Month and year subscriptions of a tier map to the same edition; None and any other value
        /// fall back to TurboViewer.
        /// </summary>
        public static ApplicationEdition Edition(this PurchaseProductType product)
        {
            switch (product)
            {
                case PurchaseProductType.TurboViewerXUpgrade:
                    return ApplicationEdition.TurboViewerX;
                case PurchaseProductType.TurboViewerProUpgrade:
                    return ApplicationEdition.TurboViewerPro;
                case PurchaseProductType.TurboSitePlusMonthSubscription:
                case PurchaseProductType.TurboSitePlusYearSubscription:
                    return ApplicationEdition.TurboSitePlusOne;
                case PurchaseProductType.TurboSiteProMonthSubscription:
                case PurchaseProductType.TurboSiteProYearSubscription:
                    return ApplicationEdition.TurboSitePro;
                default:
                    return ApplicationEdition.TurboViewer;
            }
        }

        /// <summary>
        /// Starts at None and replaces the candidate only when a purchased product's underlying int
        /// is greater, so the result depends on enum order; with both upgrades purchased, the one
        /// declared with the larger value wins, and None comes back when nothing in the catalog is
        /// purchased.
        /// </summary>
        public static PurchaseProductType GetMaxPurchasedProduct()
        {
            var product = PurchaseProductType.None;

            foreach (var p in Features.Select(f=>f.ProductType).Where(HasPurchased))
            {
                if ((int)p>(int)product)
                {
                    product = p;
                }
            }

            return product;
        }
    }
}
