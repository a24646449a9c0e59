/*
 * Pushes edits made in a dynamic GCP table row to the _sync object through
 * OnUpdateGCPPropertyAsync. A "Value" change on a row with a Name member is sent as XY or Z
 * accuracy. Changes to X, Y, Z or Label are sent directly. After any push, a flush of the focused
 * element runs through _debouncer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class GCPTableViewModel : ViewModelBase
  {
    /// <summary>
    /// As an async void event handler, this returns control to the event raiser at its first await.
    /// </summary>
    private async void _row_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      dynamic row = sender;
      // Returns without any work when the sender is null or no _sync object is set.
      if (row == null || this._sync == null)
        return;

      // get OID
      int[] oids = new List<int>() { row.OID }.ToArray();

      bool updated = false;
      if ((e.PropertyName == "Value") && (row as ObservableDynamicObject).HasDynamicMember("Name"))
      {
        // Values that are not doubles return before any update.
        if (!(row.Value is double))
          return;

        // The assignment inside the condition sets updated, so a "Value" change on a row with any
        // other Name leaves it false.
        if (updated = row.Name == "XyAccuracy")
        {
          await this._sync.OnUpdateGCPPropertyAsync(oids, ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.XYAccuracy, row.Value);
        }
        else if (updated = row.Name == "ZAccuracy")
        {
          await this._sync.OnUpdateGCPPropertyAsync(oids, ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.ZAccuracy, row.Value);
        }
      }
      else
      {
        // Property names other than these four leave updated false.
        if (updated = e.PropertyName == "X")
        {
          // update the individual gcp's X
          await this._sync.OnUpdateGCPPropertyAsync(oids, ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.X, row.X);
        }
        else if (updated = e.PropertyName == "Y")
        {
          // update the individual gcp's Y
          await this._sync.OnUpdateGCPPropertyAsync(oids, ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.Y, row.Y);
        }
        else if (updated = e.PropertyName == "Z")
        {
          // update the individual gcp's Z
          await this._sync.OnUpdateGCPPropertyAsync(oids, ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.Z, row.Z);
        }
        else if (updated = e.PropertyName == "Label")
        {
          // update the individual gcp's label
          await this._sync.OnUpdateGCPPropertyAsync(oids, ArcGIS.Desktop.Internal.DesktopService.esriGCPProperty.Label, row.Label);
        }
      }

      // The focused element is flushed only after a value was pushed, and the call goes through
      // _debouncer.
      if (updated)
        await _debouncer.Invoke(() => { DataSourcesRasterUtils.FlushFocusedElement(null, true); });
    }
  }
}
