/*
 * Passes the selected GCP row to a sync target and triggers a flash for it, each method reading
 * SelectedItem once. Clearing the selection is signalled by sending -1 for both OID and PID.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class GCPTableViewModel : ViewModelBase
    {
      /// <summary>
      /// Refresh the selected GCP .
      /// </summary>
      /// <param name="refreshSelected">true to send the selected item to the sync target when one exists, false to clear the selection</param>
      internal async Task RefreshSelectedGCP(bool refreshSelected)
      {
        if (_sync is null)
          return;

        // Taking SelectedItem once keeps the null check and the OID and PID sent from the same
        // row.
        var selectedItem = SelectedItem;
        if (refreshSelected && selectedItem != null)
          await _sync.OnSelectedGCPChangedAsync(selectedItem.OID, selectedItem.PID);
        else
          await _sync.OnSelectedGCPChangedAsync(-1, -1);
      }

      internal async Task FlashGCPAsync(Tuple<MapPoint, string> gcp)
      {
        // Stored before the selection check, so a null tuple clears _gcp, and the point is kept
        // even when nothing is selected and no flash runs.
        _gcp = gcp?.Item1;
        var selectedItem = SelectedItem;
        if (selectedItem is null)
          return;
        await FlashGCPAsync(selectedItem.IsGCP);
      }
    }
}
