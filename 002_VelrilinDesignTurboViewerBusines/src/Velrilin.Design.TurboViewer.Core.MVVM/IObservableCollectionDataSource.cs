/*
 * A view model exposing its list rows as the framework's ObservableCollection.
 */
using Velrilin.Design.TurboViewer.Framework.Collections;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    public interface IObservableCollectionDataSource
    {
        ObservableCollection<IListItemModel> DataSource { get; }
    }
}
