/*
 * Builds the property-page view models used to edit a style and exposes the selected grid
 * component's symbol to them. GetPlugInVMs creates four plug-in view models flagged as style
 * editing. Outside test mode it also loads their XAML data templates into a selector, and it
 * registers the models and the style on a single shared StyleFileManager. Show records which
 * component is being edited before showing a plug-in. GetSymbol and SetSymbol then read or write
 * the symbol of the grid line whose Name equals that component name, and a write publishes
 * UpdateStyleEvent.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  class StyleFileManagerProps : IStyleFilePlugIn
  {
    public IEnumerable<object> GetPlugInVMs(object style, out DataTemplateSelector dataTemplateSelector)
    {
      List<object> plugInVMs = new List<object>() { };
      // Stays null in test mode or when an exception is thrown, so callers must handle a missing
      // selector.
      dataTemplateSelector = null; 
      try
      {
        DataTemplate elementPlugInTemplate = null;
        // In test mode the XAML resource dictionaries are not loaded, so every template stays null
        // and only the view models are built.
        if (!FrameworkApplication.TestMode)
          elementPlugInTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary(
            "/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/ElementOptionsPlugIn.xaml",
            UriKind.Relative, "ElementPlugIn");
        var elementPlugIn = Activator.CreateInstance(typeof(ElementOptionsPlugInVM)) as ElementOptionsPlugInVM;
        elementPlugIn.IsStyle = true;
        plugInVMs.Add(elementPlugIn);

        DataTemplate subElementPlugInTemplate = null;
        if (!FrameworkApplication.TestMode)
          subElementPlugInTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary(
            "/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/ElementPartOptionsPlugIn.xaml",
            UriKind.Relative, "SubElementPlugIn");
        var subElementPlugIn = Activator.CreateInstance(typeof(ElementPartOptionsPlugInVM)) as ElementPartOptionsPlugInVM;
        subElementPlugIn.IsStyle = true;
        plugInVMs.Add(subElementPlugIn);

        DataTemplate textSymbolPlugInTemplate = null;
        if (!FrameworkApplication.TestMode)
          textSymbolPlugInTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary(
            "/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/TextSymbolPlugIn.xaml",
            UriKind.Relative, "TextSymbolPlugIn");
        var textSymbolPlugIn = Activator.CreateInstance(typeof(TextSymbolPlugInVM)) as TextSymbolPlugInVM;
        textSymbolPlugIn.IsStyle = true;
        plugInVMs.Add(textSymbolPlugIn);

        DataTemplate stylePlugInTemplate = null;
        if (!FrameworkApplication.TestMode)
          stylePlugInTemplate = LayoutUtil.FindDataTemplateFromResourceDictionary(
            "/ArcGIS.Desktop.Layouts;component/DockPanes/Element/PlugIns/StylePlugIn.xaml",
            UriKind.Relative, "StylePlugIn");
        var stylePlugIn = Activator.CreateInstance(typeof(StylePlugInVM)) as StylePlugInVM;
        stylePlugIn.IsStyle = true;
        plugInVMs.Add(stylePlugIn);


        // The view models are appended to the shared manager's list rather than replacing it, so
        // each call adds four more entries, while Style is replaced by the new object.
        StyleFileManager styleManager = StyleFileManager.GetStyleFileManager();
        foreach (var plugIn in plugInVMs)
          styleManager.PlugInVMs.Add(plugIn);
        styleManager.Style = style;

        if (!FrameworkApplication.TestMode)
        {
          // The selector is handed the four templates loaded above and becomes the out value.
          var elementDockPanePlugInSelector = Activator.CreateInstance(typeof(ElementDockPanePlugInSelector)) as ElementDockPanePlugInSelector;
          elementDockPanePlugInSelector.ElementPlugInTemplate = elementPlugInTemplate;
          elementDockPanePlugInSelector.SubElementPlugInTemplate = subElementPlugInTemplate;
          elementDockPanePlugInSelector.TextSymbolPlugInTemplate = textSymbolPlugInTemplate;
          elementDockPanePlugInSelector.StylePlugInTemplate = stylePlugInTemplate;
          dataTemplateSelector = elementDockPanePlugInSelector;
        }

      }
      catch (Exception e)
      {
        // On any exception the message is written to the console and the models created so far are
        // still returned, so the list can hold fewer than four.
        Console.WriteLine(e.Message);
      }
      return plugInVMs;

    }

    public void Show(string componentName, object plugInVM)
    {
      // GetSymbol and SetSymbol match grid line names against this shared ComponentName, which is
      // set before the plug-in's OnShow(true) runs.
      StyleFileManager.GetStyleFileManager().ComponentName = componentName;
      (plugInVM as DockPanePlugInVMBase).OnShow(true);
    }
  }

  /// <summary>
  /// Holds one shared instance, created on first request by GetStyleFileManager, that carries the
  /// edited style, the component name and the plug-in view models between GetPlugInVMs and Show.
  /// </summary>
  class StyleFileManager
  {

    private static StyleFileManager _styleFileManager = null;
    private List<object> _plugInVMs = new List<object>();

    private StyleFileManager()
    {
    }

    internal static StyleFileManager GetStyleFileManager()
    {
      // Created on the first call, and every later call returns the same instance.
      if (_styleFileManager == null)
        _styleFileManager = new StyleFileManager();

      return _styleFileManager;
    }

    public List<object> PlugInVMs
    {
      get { return _plugInVMs; }
      set { _plugInVMs = value; }
    }

    public object Style
    {
      get; set;
    }

    public string ComponentName
    {
      get; set;
    }

    internal CIMSymbolReference GetSymbol() 
    {

      // Only map grid styles carry symbols here, and any other style yields null.
      if (Style is CIMMapGrid)
        return GetGridSymbol();

      return null;
    }

    internal void SetSymbol(CIMSymbolReference symbol)
    {

      if (Style is CIMMapGrid)
        SetGridSymbol(symbol);

    }

    /// <summary>
    /// Picks the GridLines array from whichever of the four grid kinds the grid is. Any other kind,
    /// or a null grid, gives null.
    /// </summary>
    private CIMGridLine[] GetGridLines(CIMMapGrid mapGrid)
    {
      CIMGridLine[] gridLines = null;

      if (mapGrid is CIMMeasuredGrid)
        gridLines = (mapGrid as CIMMeasuredGrid).GridLines;
      if (mapGrid is CIMGraticule)
        gridLines = (mapGrid as CIMGraticule).GridLines;
      if (mapGrid is CIMReferenceGrid)
        gridLines = (mapGrid as CIMReferenceGrid).GridLines;
      if (mapGrid is CIMCustomGrid)
        gridLines = (mapGrid as CIMCustomGrid).GridLines;

      return gridLines;
    }

    private CIMSymbolReference GetGridSymbol()
    {
      CIMMapGrid mapGrid = Style as CIMMapGrid;

      CIMGridLine[] gridLines = GetGridLines(mapGrid);

      if (gridLines == null)
        return null;

      CIMGridLine gridLine = null;
      // The loop does not stop at a match, so if several lines share the name the last one is
      // used. For example, lines named A, B, A with ComponentName A return the third line's
      // symbol.
      foreach (CIMGridLine line in gridLines)
      {
        if (line.Name == ComponentName)
        {
          gridLine = line;
        }
      }

      if (gridLine == null)
        return null;

      CIMSymbolReference symbol = null;
      switch (gridLine.ElementType)
      { 
        case GridElementType.Line: // Mapframe.GridLine
          {
            symbol = gridLine.Symbol;
            break;
          }
        case GridElementType.Tick: // Mapframe.GridTickMark
          {
            // Tick symbols are read from FromTick first, and the first interior tick is used only
            // when FromTick is null.
            if(((CIMTick)gridLine.FromTick) != null)
              symbol = ((CIMTick)gridLine.FromTick).Symbol;
            else if(gridLine.InteriorTicks != null && gridLine.InteriorTicks.Length > 0)
              symbol = ((CIMTick)gridLine.InteriorTicks[0]).Symbol;

            break;
          }
        case GridElementType.Label: // Mapframe.GridTextMark
          {

            // A label's symbol lives in the FromTick's endpoint label template. Which of the three
            // template kinds it is decides the cast, and a null anywhere along the chain leaves
            // the symbol null.
            if(((CIMTick)gridLine.FromTick)?.GridEndpoint?.GridLabelTemplate is CIMSimpleGridLabelTemplate)
              symbol = (((CIMTick)gridLine.FromTick)?.GridEndpoint?.GridLabelTemplate as CIMSimpleGridLabelTemplate).Symbol;
            if (((CIMTick)gridLine.FromTick)?.GridEndpoint?.GridLabelTemplate is CIMReferenceGridLabelTemplate)
              symbol = (((CIMTick)gridLine.FromTick)?.GridEndpoint?.GridLabelTemplate as CIMReferenceGridLabelTemplate).Symbol;
            if (((CIMTick)gridLine.FromTick)?.GridEndpoint?.GridLabelTemplate is CIMCustomGridLabelTemplate)
              symbol = (((CIMTick)gridLine.FromTick)?.GridEndpoint?.GridLabelTemplate as CIMCustomGridLabelTemplate).Symbol;

            break;
          }
      }

      // A line of another element type, or one lacking the expected ticks or template, returns
      // null.
      return symbol;
    }

    private void SetGridSymbol(CIMSymbolReference symbol)
    {
      CIMMapGrid mapGrid = Style as CIMMapGrid;

      if (mapGrid == null)
        return;

      CIMGridLine[] gridLines = null;

      // Graticule, measured, reference and custom grids are handled when setting.
      if (mapGrid is CIMGraticule)
        gridLines = (mapGrid as CIMGraticule).GridLines;
      else if (mapGrid is CIMMeasuredGrid)
        gridLines = (mapGrid as CIMMeasuredGrid).GridLines;
      else if (mapGrid is CIMReferenceGrid)
        gridLines = (mapGrid as CIMReferenceGrid).GridLines;
      else if (mapGrid is CIMCustomGrid)
        gridLines = (mapGrid as CIMCustomGrid).GridLines;

      if (gridLines == null)
        return;

      // Unlike reading, writing updates every line with a matching name.
      foreach (CIMGridLine line in gridLines)
      {
        if (line.Name == ComponentName)
        {
          if (line.ElementType == GridElementType.Line) // Mapframe.GridLine
          {
            line.Symbol = symbol;
          }
          else if (line.ElementType == GridElementType.Tick) // Mapframe.GridTickMark
          {
            // Both end ticks must exist for them to be written. Otherwise only the first interior
            // tick gets the symbol, and with neither present nothing changes.
            if (((CIMTick)line.FromTick) != null && ((CIMTick)line.ToTick) != null)
            {
              ((CIMTick)line.FromTick).Symbol = symbol;
              ((CIMTick)line.ToTick).Symbol = symbol;
            }
            else if (line.InteriorTicks != null && line.InteriorTicks.Length > 0)
            {
              ((CIMTick)line.InteriorTicks[0]).Symbol = symbol;
            }
          }
          else  // Mapframe.GridTextMark
          {
            // The To template is written only when it is the same kind as the From template, and a
            // null From template leaves both untouched.
            var fromTemplate = ((CIMTick)line.FromTick)?.GridEndpoint?.GridLabelTemplate;
            var toTemplate = ((CIMTick)line.ToTick)?.GridEndpoint?.GridLabelTemplate;
            if (fromTemplate is CIMSimpleGridLabelTemplate)
            {
              (fromTemplate as CIMSimpleGridLabelTemplate).Symbol = symbol;
              if (toTemplate is CIMSimpleGridLabelTemplate)
                (toTemplate as CIMSimpleGridLabelTemplate).Symbol = symbol;
            }
            if (fromTemplate is CIMReferenceGridLabelTemplate)
            {
              (fromTemplate as CIMReferenceGridLabelTemplate).Symbol = symbol;
              if (toTemplate is CIMReferenceGridLabelTemplate)
                (toTemplate as CIMReferenceGridLabelTemplate).Symbol = symbol;
            }
            if (fromTemplate is CIMCustomGridLabelTemplate)
            {
              (fromTemplate as CIMCustomGridLabelTemplate).Symbol = symbol;
              if (toTemplate is CIMCustomGridLabelTemplate)
                (toTemplate as CIMCustomGridLabelTemplate).Symbol = symbol;
            }
          }
        }
      }

      // The event is published whenever grid lines exist, even if no line matched ComponentName.
      UpdateStyleEvent.Publish(new UpdateStyleEventArgs(ComponentName, mapGrid, true));
    }

  }
}
