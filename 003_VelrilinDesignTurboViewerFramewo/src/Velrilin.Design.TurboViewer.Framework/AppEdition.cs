using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// The running edition and what it allows. The gates follow the upgrade lists: X and Pro remove
    /// the advertising, Pro (and Site Pro, the full feature set) adds perspective, x-ray, shaded with
    /// edges, materials and the 20+ formats; Site Plus and Site Pro lift the Site family's limits
    /// (geomarks, saving notes and markups, PDF reports). What no list names, every edition has.
    /// </summary>
    public static class AppEdition
    {
        /// <summary>
        /// Hypermarks (geomarks) a scene may hold in the Site editions below Plus.
        /// </summary>
        private const int _siteGeoMarksLimit = 5;

        /// <summary>
        /// Drawings every drawing edition opens, and the app's own packed drawing (.TAP).
        /// </summary>
        private static readonly string[] _drawingExtensions = { ".DWG", ".DXF", ".TAP" };

        /// <summary>
        /// "Open 20+ formats (DWF, 3DS, SKP...)": DWF and the formats converted on a server.
        /// </summary>
        private static readonly string[] _proExtensions =
        {
            ".DWF", ".DWFX", ".TCW", ".2CD", ".3DM", ".3DS", ".ASAT", ".CGM", ".DC", ".DCD", ".DGN", ".IGS", ".OBJ", ".SAT",
            ".SKP", ".STEP", ".STL", ".STP", ".WRZ", ".PLT", ".EPS", ".FCW"
        };

        /// <summary>
        /// "Full 2D and 3D support ... 3D PDF".
        /// </summary>
        private static readonly string[] _pdf3DExtensions = { ".PDF", ".U3D", ".PRC" };

        private static readonly string[] _pdfExtensions = { ".PDF" };

        private static readonly Dictionary<ApplicationEdition, string> _titles = new Dictionary<ApplicationEdition, string>
        {
            { ApplicationEdition.Viewer, "TurboViewer" },
            { ApplicationEdition.ViewerX, "TurboViewer X" },
            { ApplicationEdition.ViewerPro, "TurboViewer Pro" },
            { ApplicationEdition.Site, "TurboSite" },
            { ApplicationEdition.Review, "TurboReview" },
            { ApplicationEdition.SitePreview, "TurboSite Preview" },
            { ApplicationEdition.SitePlus, "TurboSite Plus" },
            { ApplicationEdition.SitePro, "TurboSite Pro" },
            { ApplicationEdition.Pdf, "TurboViewer PDF" },
            { ApplicationEdition.PdfLite, "TurboViewer PDF Lite" }
        };

        /// <summary>
        /// The edition the app was built as; upgrades are offered from it.
        /// </summary>
        public static ApplicationEdition ApplicationBaseEdition { get; set; }

        /// <summary>
        /// The edition in force: the base edition, or the one an upgrade gave.
        /// </summary>
        public static ApplicationEdition ApplicationEdition { get; set; }

        /// <summary>
        /// The upper-case file extensions the current edition opens.
        /// </summary>
        public static IEnumerable<string> GetSupportedExtensions
        {
            get { return GetExtensions(ApplicationEdition); }
        }

        /// <summary>
        /// The free viewer, upgraded in the app to X or Pro.
        /// </summary>
        public static bool IsUpgradeSupportedViewer
        {
            get { return ApplicationBaseEdition == ApplicationEdition.Viewer; }
        }

        /// <summary>
        /// The Site edition, upgraded in the app to Site Plus or Site Pro.
        /// </summary>
        public static bool IsUpgradeSupportedSite
        {
            get { return ApplicationBaseEdition == ApplicationEdition.Site; }
        }

        public static bool IsTurboViewerFamily
        {
            get { return ApplicationEdition == ApplicationEdition.Viewer || ApplicationEdition == ApplicationEdition.ViewerX || ApplicationEdition == ApplicationEdition.ViewerPro; }
        }

        /// <summary>
        /// The X and Pro stickers (locked or unlocked) show wherever the viewer upgrades are sold.
        /// </summary>
        public static bool IsShowStickerX
        {
            get { return IsUpgradeSupportedViewer; }
        }

        public static bool IsShowStickerPro
        {
            get { return IsUpgradeSupportedViewer && ApplicationEdition != ApplicationEdition.ViewerPro; }
        }

        public static bool IsShowStickerSitePro
        {
            get { return IsUpgradeSupportedSite && ApplicationEdition != ApplicationEdition.SitePro; }
        }

        /// <summary>
        /// Advertising: the free viewer only ("No advertising" comes with X and Pro).
        /// </summary>
        public static bool IsWebBannerAllowed
        {
            get { return ApplicationEdition == ApplicationEdition.Viewer; }
        }

        public static bool IsPerspectiveAllowed
        {
            get { return IsPro; }
        }

        public static bool IsXrayAllowed
        {
            get { return IsPro; }
        }

        /// <summary>
        /// Shaded with edges, one of the "3D Shade modes".
        /// </summary>
        public static bool IsEdgesAllowed
        {
            get { return IsPro; }
        }

        public static bool IsMaterialAllowed
        {
            get { return IsPro; }
        }

        public static bool IsMarkupAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// Markup and punch lists are stored in every edition; below Site Plus only hypermarks are
        /// (IsMarkupReadOnly).
        /// </summary>
        public static bool IsSaveAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// "Save Notes and Markups" comes with Site Plus and Site Pro.
        /// </summary>
        public static bool IsMarkupReadOnly
        {
            get { return IsSiteBelowPlus; }
        }

        public static bool IsGeoWalkAllowed
        {
            get { return true; }
        }

        public static bool IsExportAllowed
        {
            get { return true; }
        }

        public static bool IsHtmlReportsAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// "Generate PDF Reports" comes with Site Plus and Site Pro.
        /// </summary>
        public static bool IsPdfReportAllowed
        {
            get { return !IsSiteBelowPlus; }
        }

        public static string GetApplicationTitle
        {
            get { return _titles[ApplicationEdition]; }
        }

        /// <summary>
        /// Where the recipient of a shared drawing gets the viewer.
        /// </summary>
        public static string GetApplicationViewerUrl
        {
            get { return "https://play.google.com/store/apps/details?id=com.velrilin.TurboViewer.Free"; }
        }

        /// <summary>
        /// The app's key and secret for Dropbox.
        /// </summary>
        public static Tuple<string, string> GetDropboxSettings
        {
            get { return Tuple.Create("turboviewer-dropbox-app-key", "turboviewer-dropbox-app-secret"); }
        }

        /// <summary>
        /// The app's client id, secret and sign-in redirect address for Box.
        /// </summary>
        public static Tuple<string, string, string> GetBoxNetSettings
        {
            get { return Tuple.Create("turboviewer-boxnet-client-id", "turboviewer-boxnet-client-secret", "http://localhost/turboapp/boxnet"); }
        }

        /// <summary>
        /// Null: the app has no WebDav file system.
        /// </summary>
        public static object GetWebDavSettings
        {
            get { return null; }
        }

        /// <summary>
        /// Null: the app has no FTP file system.
        /// </summary>
        public static object GetFtpSettings
        {
            get { return null; }
        }

        /// <summary>
        /// A Site edition below Plus keeps its markup read-only once the scene holds more hypermarks
        /// than the limit ("Unlimited Geomarks" comes with Site Plus and Site Pro).
        /// </summary>
        public static bool IsGeoMarksReadOnly(int geoMarkCount)
        {
            return IsSiteBelowPlus && geoMarkCount > _siteGeoMarksLimit;
        }

        /// <summary>
        /// Supported by this edition, Available after the upgrade its base edition offers, or else
        /// NotAvailable; the extension (".dxf") is compared in any letter case.
        /// </summary>
        public static SupportedExtension IsExtensionSupported(string extension)
        {
            string upper = (extension ?? string.Empty).ToUpperInvariant();
            if (GetSupportedExtensions.Contains(upper))
            {
                return SupportedExtension.Supported;
            }
            bool upgradable = (IsUpgradeSupportedViewer && GetExtensions(ApplicationEdition.ViewerPro).Contains(upper))
                || (IsUpgradeSupportedSite && GetExtensions(ApplicationEdition.SitePro).Contains(upper));
            return upgradable ? SupportedExtension.Available : SupportedExtension.NotAvailable;
        }

        private static bool IsPro
        {
            get { return ApplicationEdition == ApplicationEdition.ViewerPro || ApplicationEdition == ApplicationEdition.SitePro; }
        }

        private static bool IsSiteBelowPlus
        {
            get { return ApplicationEdition == ApplicationEdition.Site || ApplicationEdition == ApplicationEdition.SitePreview; }
        }

        private static IEnumerable<string> GetExtensions(ApplicationEdition edition)
        {
            switch (edition)
            {
                case ApplicationEdition.ViewerPro:
                    return _drawingExtensions.Concat(_proExtensions);
                case ApplicationEdition.SitePro:
                    return _drawingExtensions.Concat(_proExtensions).Concat(_pdf3DExtensions);
                case ApplicationEdition.Pdf:
                case ApplicationEdition.PdfLite:
                    return _pdfExtensions;
                default:
                    return _drawingExtensions;
            }
        }
    }
}
