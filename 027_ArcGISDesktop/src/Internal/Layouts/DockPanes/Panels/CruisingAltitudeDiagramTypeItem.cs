/*
 * Wraps one CruisingAltitudeDiagramType as an entry for a picker list. The constructor chooses a
 * 16-pixel thumbnail from the application resources and a localized caption for Vertical,
 * Horizontal or Quadrantal. The item also supplies an English tooltip and a license check for its
 * type. Equality compares the diagram type alone.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class CruisingAltitudeDiagramTypeItem : IEquatable<CruisingAltitudeDiagramTypeItem>
  {
    internal CruisingAltitudeDiagramTypeItem(CruisingAltitudeDiagramType type)
    {
      DiagramType = type;

      // Each lookup uses "as", so a missing resource or a type not listed leaves Thumbnail null.
      if (Thumbnail == null)
      {
        if (DiagramType == CruisingAltitudeDiagramType.Vertical)
          Thumbnail = Application.Current.Resources["CruisingAltitudeDiagramVertical16"] as ImageSource;
        if (DiagramType == CruisingAltitudeDiagramType.Horizontal)
          Thumbnail = Application.Current.Resources["CruisingAltitudeDiagramHorizontal16"] as ImageSource;
        if (DiagramType == CruisingAltitudeDiagramType.Quadrantal)
          Thumbnail = Application.Current.Resources["CruisingAltitudeDiagramQuadrantal16"] as ImageSource;
      }

      // Any other enum value falls to default and leaves Caption null.
      switch (type)
      {
        case CruisingAltitudeDiagramType.Vertical:
          Caption = Internal.Layouts.Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramTypeVertical;
          break;
        case CruisingAltitudeDiagramType.Horizontal:
          Caption = Internal.Layouts.Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramTypeHorizontal;
          break;
        case CruisingAltitudeDiagramType.Quadrantal:
          Caption = Internal.Layouts.Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramTypeQuadrantal;
          break;
        default:
          break;
      }
    }

    internal CruisingAltitudeDiagramType DiagramType { get; set; }

    public string Caption { get; set; }

    private ImageSource _thumbnail = null;
    public ImageSource Thumbnail
    {
      get { return _thumbnail; }
      // The setter stores the result of Util.GetConcurrentReadOnlyImage rather than the image
      // passed in.
      private set { _thumbnail = Util.GetConcurrentReadOnlyImage(value); }
    }

    public bool Equals(CruisingAltitudeDiagramTypeItem other)
    {
      // Two items count as equal whenever their DiagramType matches, whatever their Caption or
      // Thumbnail.
      return this.DiagramType == other.DiagramType;
    }

    public bool IsLicensed
    {
      get
      {
        // Vertical checks the CruisingAltitudeDiagram license, and every other type checks
        // AeronauticalChartsCartography; the check runs again on each read.
        return LicenseUtil.IsLicensed(DiagramType == CruisingAltitudeDiagramType.Vertical
            ? LicenseCode.CruisingAltitudeDiagram : LicenseCode.AeronauticalChartsCartography
            );
      }
    }

    public string ToolTip
    {
      get
      {
        // The tooltips are fixed English strings, unlike Caption, which comes from the localized
        // resources.
        switch (DiagramType)
        {
          case CruisingAltitudeDiagramType.Vertical:
            return "Vertical";
          case CruisingAltitudeDiagramType.Horizontal:
            return "Horizontal";
          case CruisingAltitudeDiagramType.Quadrantal:
            return "Quadrantal";
          default:
            return string.Empty;
        }
      }
    }

  }
}
