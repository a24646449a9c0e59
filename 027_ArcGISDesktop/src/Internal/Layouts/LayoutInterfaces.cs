/*
 * Declares the contracts between layout tools, the layouts module, layouts and layout views.
 * IExternalLayoutTool adds the active element view and container, plus sketch and snapping
 * settings, to the mapping tool contract. IInternalLayoutsModule gets and removes layouts by path
 * with a progressor, and maps a public LayoutView to its internal view. ILayout exposes color
 * settings and the page, and ILayoutViewInternal offers guide hit testing and moving, unit and
 * coordinate conversion, and paste.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts
{
  public interface IExternalLayoutTool : ArcGIS.Desktop.Internal.Mapping.IExternalTool
  {
    ArcGIS.Desktop.Internal.Mapping.View ActiveElementViewInternal { get; }

    ArcGIS.Desktop.Mapping.IElementContainer ActiveElementContainer { get; }

    ArcGIS.Desktop.Mapping.SketchGeometryType SketchType { get; set; }

    string ContextMenuID { get; set; }

    string ContextToolbarID { get; set; }

    int SketchNumberOfSides { get; set; }

    bool UseSnapping { get; set; }
  }

  public interface IInternalLayoutsModule
  {
    Task<ArcGIS.Desktop.Layouts.Layout> GetLayoutAsync(string layoutPath, Progressor progressor);

    Task RemoveLayoutAsync(string layoutPath, Progressor progressor);

    LayoutViewInternal GetInternalLayoutView(ArcGIS.Desktop.Layouts.LayoutView layoutView);
  }

  public interface ILayout
  {
    ColorModel ColorModel { get; }

    string RGBColorProfile { get; }

    string CMYKColorProfile { get; }

    /// <summary>
    /// Internal members of a public interface can't be named outside the assembly and its friends,
    /// so no type there can implement ILayout.
    /// </summary>
    internal CIMPage Page { get; }

    internal ArcGIS.Desktop.Core.DisplayUnit DisplayUnit { get; }

    internal Task SetPageAsync(CIMPage page, ServiceContracts.PageUpdateHint hint, bool resizeElements = false, Progressor progressor = null);
  }

  internal interface ILayoutViewInternal : INotifyPropertyChanged
  {
    internal ILayout Layout { get; }

    internal CIMGuide HitTestGuide(double x, double y);

    bool IsVisible { get; }

    void MoveGuide(bool isVertical, double from, double to);

    internal double FromPixels(double dip, int? units);

    internal double ToPixels(double value, int? units);

    double ZoomPercentage { get; }

    internal ArcGIS.Core.Internal.CIM.EnvelopeN GetExtent(int? units);

    double CursorX { get; }

    double CursorY { get; }

    /// <summary>
    /// Results come back through the two ref arguments, which the caller must assign before passing
    /// them.
    /// </summary>
    void WorldToClient(double x, double y, ref double clientX, ref double clientY);

    CIMGuide LastRulerClick { get; set; }

    Task Paste(ArcGIS.Desktop.Internal.Mapping.View view, ArcGIS.Desktop.Mapping.IElementContainer container, string srcUri, ArcGIS.Desktop.Internal.Mapping.WKSEnvelope srcExtent, int srcUnitID, CIMElement[] cimElements, string groupElementName);

    Func<bool, double> BglAlignFunc { get; }
  }
}
