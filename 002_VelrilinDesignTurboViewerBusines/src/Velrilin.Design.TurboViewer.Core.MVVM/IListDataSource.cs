/*
 * A view model that exposes its list rows as a plain list.
 */
using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    public interface IListDataSource
    {
        IList<IListItemModel> DataSource { get; }
    }
}
