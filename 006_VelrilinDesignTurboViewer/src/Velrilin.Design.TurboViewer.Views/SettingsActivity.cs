using Android.App;

namespace Velrilin.Design.TurboViewer.Views
{
    /// <summary>
    /// The application settings screen that the file manager's menu opens. It shows nothing yet:
    /// the settings it lists come with the file manager screen.
    /// </summary>
    [Activity]
    public class SettingsActivity : Activity
    {
    }
}
