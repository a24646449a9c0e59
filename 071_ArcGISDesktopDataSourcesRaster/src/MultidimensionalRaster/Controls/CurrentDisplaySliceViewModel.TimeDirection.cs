/*
 * Flips the forward time-direction flag on Settings each time the handler runs, with no other
 * state involved.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
  internal partial class CurrentDisplaySliceViewModel : CustomControl, IMultidimensionalExtentSync, IDisposable
  {
    private void OnSetPlayTimeDirection()
    {
      // Negating the stored value makes repeated calls alternate: true becomes false, then true
      // again.
      Settings.IsTimeDirectionForward = !Settings.IsTimeDirectionForward;
    }
  }
}
