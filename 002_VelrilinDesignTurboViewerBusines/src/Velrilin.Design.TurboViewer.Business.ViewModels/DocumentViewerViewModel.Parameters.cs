namespace Velrilin.Design.TurboViewer.Business.ViewModels
{
    public partial class DocumentViewerViewModel
    {
        /// <summary>
        /// The navigation parameters of the drawing screen. Navigation hands each public property
        /// to the Init parameter of the same name, so the property is named after Init's.
        /// </summary>
        public class Parameters
        {
            public Parameters(string path)
            {
                loadedFile = path;
            }

            public string loadedFile { get; private set; }
        }
    }
}
