/*
 * Plain property bag with no logic, carrying one cache level's figures such as scale, tile counts
 * and progress; nothing links the values, so they hold only what callers set.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Sharing
{
  internal class CachingStatus
  {
    public double Scale { get; set; }
    public int LevelID { get; set; }
    /// <summary>
    /// PixelSize, Percent and IsRunning are strings, so whatever they carry arrives already
    /// formatted by whoever fills them.
    /// </summary>
    public string PixelSize { get; set; }
    public string Percent { get; set; }
    public long ExpectedTileCount { get; set; }
    public long TileCount { get; set; }
    public string Status { get; set; }
    public int TilesSize { get; set; }
    public string IsRunning { get; set; }
  }
}
