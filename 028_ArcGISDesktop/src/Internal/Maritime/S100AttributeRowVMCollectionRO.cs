/*
 * Wraps an observable list of attribute rows as a read-only view that passes on the list's change
 * notifications but offers no way to modify the list.
 */
using ArcGIS.Desktop.Framework;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Maritime
{
    class S100AttributeRowVMCollectionRO : ReadOnlyObservableCollection<IS100AttributeRowVM>
    {
        public S100AttributeRowVMCollectionRO(System.Collections.ObjectModel.ObservableCollection<IS100AttributeRowVM> list) : base(list)
        {
        }
    }
}
