/*
 * Two WPF template selectors pick the view for a dock pane plug-in by testing the bound item's
 * runtime type against a fixed list of view-model classes and returning the matching template
 * property. The templates are plain settable properties, normally assigned in XAML before any item
 * is shown; an unassigned property makes its type resolve to null, just like an unknown item.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal class ElementDockPanePlugInSelector : DataTemplateSelector
  {
    public DataTemplate ElementPlugInTemplate { get; set; }
    public DataTemplate SubElementPlugInTemplate { get; set; }
    public DataTemplate StylePlugInTemplate { get; set; }
    public DataTemplate TextSymbolPlugInTemplate { get; set; }

    /// <summary>
    /// Tests run top to bottom and the first match wins, so an item that is an instance of several
    /// listed types gets the earliest one's template; the container argument is ignored.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;

      if (item is ElementOptionsPlugInVM)
        return ElementPlugInTemplate;
      if (item is ElementPartOptionsPlugInVM)
        return SubElementPlugInTemplate;
      if (item is TextSymbolPlugInVM)
        return TextSymbolPlugInTemplate;
      if (item is StylePlugInVM)
        return StylePlugInTemplate;

      // Items of any other type, like null ones, get no template here, leaving WPF's default
      // content presentation.
      return null;
    }
  }

  internal class ExportDockPanePlugInSelector : DataTemplateSelector
  {
    public DataTemplate GIFExportPlugInTemplate { get; set; }
    public DataTemplate TGAExportPlugInTemplate { get; set; }
    public DataTemplate TIFFExportPlugInTemplate { get; set; }
    public DataTemplate PNGExportPlugInTemplate { get; set; }
    public DataTemplate JPEGExportPlugInTemplate { get; set; }
    public DataTemplate BMPExportPlugInTemplate { get; set; }
    public DataTemplate SVGZExportPlugInTemplate { get; set; }
    public DataTemplate SVGExportPlugInTemplate { get; set; }
    public DataTemplate EPSExportPlugInTemplate { get; set; }
    public DataTemplate EMFExportPlugInTemplate { get; set; }
    public DataTemplate PDFExportPlugInTemplate { get; set; }
    public DataTemplate AIXExportPlugInTemplate { get; set; }
    public DataTemplate VideoExportPlugInTemplate { get; set; }
    public DataTemplate XLSXExportPlugInTemplate { get; set; }

    /// <summary>
    /// Same first-match order as the element selector: if one listed view model derived from
    /// another, the derived check would have to stay above the base check, or the base template
    /// would be chosen for it.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return null;

      if (item is GIFExportPlugInVM)
        return GIFExportPlugInTemplate;
      if (item is TGAExportPlugInVM)
        return TGAExportPlugInTemplate;
      if (item is TIFFExportPlugInVM)
        return TIFFExportPlugInTemplate;
      if (item is PNGExportPlugInVM)
        return PNGExportPlugInTemplate;
      if (item is JPEGExportPlugInVM)
        return JPEGExportPlugInTemplate;
      if (item is BMPExportPlugInVM)
        return BMPExportPlugInTemplate;
      if (item is SVGZExportPlugInVM)
        return SVGZExportPlugInTemplate;
      if (item is SVGExportPlugInVM)
        return SVGExportPlugInTemplate;
      if (item is EPSExportPlugInVM)
        return EPSExportPlugInTemplate;
      if (item is EMFExportPlugInVM)
        return EMFExportPlugInTemplate;
      if (item is PDFExportPlugInVM)
        return PDFExportPlugInTemplate;
      if (item is AIXExportPlugInVM)
        return AIXExportPlugInTemplate;
      if (item is VideoExportPlugInVM)
        return VideoExportPlugInTemplate;
      if (item is XLSXExportPlugInVM)
        return XLSXExportPlugInTemplate;

      // An unrecognized export view model gets no template from this selector.
      return null;
    }
  }
}
