/*
 * A ribbon button that opens the metadata editor for each selected item that is not a local
 * package, and enables itself only when at least one such item is selected.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq;

namespace ArcGIS.Desktop.Metadata
{

    internal class MetadataEditCmd : Button
    {
        public MetadataEditCmd()
        {
        }

        protected override void OnUpdate()
        {
            var numSelectedItems = Utils.GetSelection().Count(item => !Utils.IsLocalPackageTypeID(item.TypeID));
            Enabled = numSelectedItems > 0;
        }

        protected override async void OnClick()
        {
            // The selection is read again at click time, filtered the same way as in OnUpdate.
            var filteredItems = Utils.GetSelection().Where(item => !Utils.IsLocalPackageTypeID(item.TypeID));
            foreach(var item in filteredItems)
            {
                // Each await finishes before the next item starts, so the editors open one at a
                // time, in selection order.
                await MetadataModule.GetModule().EditMetadataOnSelectedItem(item);
            }           
            base.OnClick();
        }
    }
}
