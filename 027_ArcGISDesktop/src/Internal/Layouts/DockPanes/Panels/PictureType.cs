/*
 * Names the two kinds of picture: an ordinary one and one tied to a map series.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  public enum PictureType
  {
    Normal = 0,
    /// <summary>
    /// Takes the value 1, following Normal's explicit 0.
    /// </summary>
    MapSeries
  }
}
