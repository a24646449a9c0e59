/*
 * A read-only view over an observable list of attribute rows that still raises the list's change
 * notifications.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Maritime
{
    internal class FlatAttributesCollectionRO : ReadOnlyObservableCollection<FlatAttributeVM>
    {
        public FlatAttributesCollectionRO(ObservableCollection<FlatAttributeVM> list)
            : base(list)
        {
        }
    }
}
