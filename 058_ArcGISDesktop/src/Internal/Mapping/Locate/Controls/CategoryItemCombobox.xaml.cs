/*
 * Contract for a host of category items: it hears check-state changes and hands out its data
 * context and its observable item list.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
    public interface ICategoryItemContainer
    {
        void OnCheckedStateChanged();

        object GetDataContext();

        ObservableCollection<gtCategoryItemVM> GetCategoryItems();
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
