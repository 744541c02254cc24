/*
 * Defines the tab kinds and an abstract fragment base whose subclasses each report one kind and a
 * tab title.
 */
using Cirrious.MvvmCross.Droid.Fragging.Fragments;

namespace Velrilin.Design.TurboViewer.Views.TabFragments
{
    public enum TabControlFragmentType
    {
        ViewIso,
        ViewPerspective,
        LayoutItems,
        Units,
        PropertiesLineLayout,
        PropertiesFillLayout,
        PropertiesTextLayout,
        SettingsWarnings,
        SettingsGestures,
        SettingsGeoWalk,
        SettingsCalibrate,
        SettingsQuality,
    }


    /// <summary>
    /// Subclasses return constant values from both properties, so a tab can be identified and
    /// labelled without creating its view.
    /// </summary>
    public abstract class BaseTabControlFragment : MvxFragment
    {
        public  abstract TabControlFragmentType TabControlFragmentType { get; }
        public  abstract string Title { get; }
    }
}
