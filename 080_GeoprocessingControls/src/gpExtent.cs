/*
 * Declares the plain extent control, which takes all its behaviour from gpExtentBase and only sets
 * the prefix to VALUE in its constructor.
 */
using System.Security.Cryptography;


using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using System.Diagnostics.Eventing.Reader;
using static Geoprocessing.Controls.GeometryHelper;
using ArcGIS.Desktop.Editing;

namespace Geoprocessing.Controls
{
  /////////////////////////extent////////////////////////

  [gpControlAttribute(@"component/gpExtent.xaml")]
  internal sealed class gpExtent : gpExtentBase
  {
    public gpExtent() : base() { _prefix = "VALUE"; }
  }
}
