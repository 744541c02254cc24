namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// A view model that reloads its state when the data it shows has changed elsewhere.
    /// </summary>
    public interface IDataChanged
    {
        void DataChanged();
    }
}
