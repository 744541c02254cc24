using Android.App;
using Android.OS;
using Android.Preferences;

namespace Velrilin.Design.TurboViewer.Views
{
    /// <summary>
    /// The application settings screen that the file manager's menu opens: the app's preferences,
    /// written to the default shared preferences that the settings manager reads.
    /// </summary>
    [Activity]
    public class SettingsActivity : PreferenceActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            AddPreferencesFromResource(Resource.Xml.Preferences_turboviewer);
        }
    }
}
