/*
 * A streaming data ribbon control that can be refreshed, and disposed with a bool argument.
 */
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  internal interface IStreamingDataRibbonControl
  {
    void Refresh();

    void Dispose(bool garbageCollector);
  }
}
