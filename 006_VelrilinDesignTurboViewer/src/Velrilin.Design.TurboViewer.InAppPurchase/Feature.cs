using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.InAppPurchase
{
    /// <summary>
    /// One purchasable upgrade of the running edition (005's copy of FeatureSet.cs holds the original).
    /// </summary>
    public class Feature
    {
        [NotNull]
        public string Name { get; set; }

        public PurchaseProductType ProductType { get; set; }

        public string Description { get; set; }

        public PurchaseType Type { get; set; }
    }
}
