/*
 * Provides a layout tool that sketches a rectangle to place a picture element, using a crosshair
 * cursor resource. Before placement, ShowDialog asks ImageUtil for a picture location, and
 * CustomProperty hands that location to the base class.
 */
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using System.Windows;
using System.Windows.Markup;

using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Layouts;
using Table = ArcGIS.Core.Data.Table;
using ServiceContracts;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class NewPictureTool : NewElementToolBase
  {
    public NewPictureTool() :
      base(SketchGeometryType.Rectangle, LayoutElementType.Picture, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
    {
    }

    /// <summary>
    /// Static, so the last chosen location is shared by all instances; in test mode no dialog runs
    /// and the value it already holds is used.
    /// </summary>
    internal static string SourceUrl { get; set; }

    internal override bool ShowDialog()
    {
      if (!FrameworkApplication.TestMode)
        SourceUrl = ImageUtil.GetPictureURL();

      // A null or empty location counts as a cancelled dialog.
      return !string.IsNullOrEmpty(SourceUrl); //If not cancelled
    }

    internal override object CustomProperty
    {
      get { return SourceUrl; }
    }
  }
}
