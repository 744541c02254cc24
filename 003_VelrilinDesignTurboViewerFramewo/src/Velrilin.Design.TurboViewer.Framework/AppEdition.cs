using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework
{
    /// <summary>
    /// The running edition and what it allows.
    /// </summary>
    public static class AppEdition
    {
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

        public static ApplicationEdition ApplicationBaseEdition { get; set; }

        public static ApplicationEdition ApplicationEdition { get; set; }

        /// <summary>
        /// The upper-case file extensions the current edition opens.
        /// </summary>
        public static IEnumerable<string> GetSupportedExtensions
        {
            get
            {
                switch (ApplicationEdition)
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
}
