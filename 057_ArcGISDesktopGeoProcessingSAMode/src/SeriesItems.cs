/*
 * Holds one point of a data series: an integer id, a numeric x with a separate text form, and a
 * numeric y. The class has no behavior beyond settable properties.
 */
using System.IO.Compression;
using System.Windows;
using Microsoft.Win32;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.Exceptions;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  public class SeriesItems
  {
    public int id { get; set; }
    public double x { get; set; }
    /// <summary>
    /// Nothing keeps this text in step with x, so callers must set each one themselves.
    /// </summary>
    public string xStr { get; set; }
    public double y { get; set; }

    /// <summary>
    /// All properties start at their defaults: id and the numbers are 0, and xStr is null.
    /// </summary>
    public SeriesItems() { }
  }
}
