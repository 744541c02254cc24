namespace Velrilin.Design.TurboViewer.CustomControls.ExpandableListView
{
    /// <summary>
    /// Where the app's binding attributes sit in its Resource class, beside those MvvmCross reads itself.
    /// </summary>
    public class AndroidBindingResource
    {
        public static readonly AndroidBindingResource Instance = new AndroidBindingResource();

        /// <summary>
        /// The index of local:GroupItemTemplate in the MvxListView attribute group.
        /// </summary>
        public int ExpandableListGroupItemTemplateId
        {
            get { return Resource.Styleable.MvxListView_GroupItemTemplate; }
        }
    }
}
