namespace Velrilin.Design.TurboViewer.Core.SettingsManager
{
    /// <summary>
    /// The app's stored settings: warnings, the default markup properties, the banner version and
    /// the store purchases.
    /// </summary>
    public interface ISettingsManager
    {
        bool MissingWarning { get; set; }

        bool ShowSetupContactManager { get; set; }

        string BannerVersion { get; set; }

        void LoadSettings();

        void SaveSettings();

        bool HasPurchased(string productId);

        bool Purchase(string productId);
    }
}
