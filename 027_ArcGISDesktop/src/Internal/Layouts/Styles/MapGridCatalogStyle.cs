/*
 * Catalog style plug-in for map grid styles. GetContentItems lists the grid as a whole plus one
 * entry per distinct grid line name; line and tick entries use the style view model and label
 * entries use the text symbol view model. The grid line whose name equals ComponentName decides
 * what Symbol reads and SetSymbol writes: the line symbol, the tick symbol or the label template's
 * symbol, depending on that line's element type. The panel created depends on the concrete grid
 * type.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.Internal.Layouts.Styles
{
  internal class MapGridCatalogStyle : CatalogStylePlugInBase
  {
    /// <summary>
    /// IsStyleSupported matches this type exactly.
    /// </summary>
    internal override Type ObjectType => typeof(CIMMapGrid);

    internal override StyleItemType StyleItemType => StyleItemType.MapGridSymbol;

    internal override CatalogStyleContentItem[] GetContentItems(object style)
    {
      var contentItems = new List<CatalogStyleContentItem>();

      contentItems.Add(new CatalogStyleContentItem(Resources.MapGridStyle, ElementPartOptionsPlugInVM));

      // Only measured grids, graticules and reference grids supply lines here; for any other grid
      // the list holds just the first entry.
      CIMGridLine[] gridLines = null;
      var measuredGrid = style as CIMMeasuredGrid;
      if (measuredGrid != null)
        gridLines = measuredGrid.GridLines;

      var graticule = style as CIMGraticule;
      if (graticule != null)
        gridLines = graticule.GridLines;

      var referenceGrid = style as CIMReferenceGrid;
      if (referenceGrid != null)
        gridLines = referenceGrid.GridLines;

      // The lines are walked from last to first, and names already listed are skipped, so with
      // duplicate names the last line's element type picks the view model. For example, lines
      // named A, B, A give the items grid, A, B.
      for (int i = (gridLines?.Count() ?? 0) - 1; i >= 0 ; i--)
      {
        if (!contentItems.Any(item => item.Name.Equals(gridLines[i].Name)))
        {
          // Element types other than line, tick and label leave the view model null, and
          // ShowContent then declines the item.
          object vm = null;
          switch (gridLines[i].ElementType)
          {
            case GridElementType.Line:
            case GridElementType.Tick:
              vm = StylePlugInVM;
              break;
            case GridElementType.Label:
              vm = TextSymbolPlugInVM;
              break;
          }

          contentItems.Add(new CatalogStyleContentItem(gridLines[i].Name, vm));
        }
      }

      return contentItems.ToArray();
    }

    internal override CIMSymbolReference Symbol => GetGridSymbol();

    internal override void SetSymbol(CIMSymbolReference symRef)
    {
      if (Style is CIMMapGrid)
        SetGridSymbol(symRef);
    }

    internal override ElementPanelVMBase CreatePanel()
    {
      if (Style is CIMMapGrid == false)
        return null;

      ElementPanelVMBase panelVM = null;

      // The checks run in this order and the first match picks the panel; a grid of none of these
      // types gets no panel and null is returned.
      if (Style is CIMGraticule)
        panelVM = Activator.CreateInstance(typeof(GraticulePanelVM)) as ElementPanelVMBase;
      else if (Style is CIMMeasuredGrid)
        panelVM = Activator.CreateInstance(typeof(MeasuredGridPanelVM)) as ElementPanelVMBase;
      else if (Style is CIMReferenceGrid)
        panelVM = Activator.CreateInstance(typeof(ReferenceGridPanelVM)) as ElementPanelVMBase;
      else if (Style is CIMCustomGrid)
        panelVM = Activator.CreateInstance(typeof(CustomGridPanelVM)) as ElementPanelVMBase;

      if (panelVM != null)
        panelVM.IsStyle = true;

      return panelVM;
    }

    private CIMSymbolReference GetGridSymbol()
    {
      var mapGrid = Style as CIMMapGrid;
      if (mapGrid == null)
        return null;

      var gridLines = GetGridLines(mapGrid);
      if (gridLines == null)
        return null;

      CIMGridLine gridLine = null;
      // Scanning goes on after a match, so with duplicate names the last line wins, which is also
      // the line whose element type chose the view model in GetContentItems.
      foreach (var line in gridLines)
      {
        if (line.Name == ComponentName)
          gridLine = line;
      }

      if (gridLine == null)
        return null;

      CIMSymbolReference symbol = null;
      switch (gridLine.ElementType)
      {
        case GridElementType.Line:
          //Lines are CIMLineSymbol
          symbol = gridLine.Symbol;
          break;
        // When a from tick exists, its symbol is read even if interior ticks exist; only without a
        // from tick is the first interior tick used.
        case GridElementType.Tick:
          //Ticks are CIMSymbol / can be CIMMarker / can be LineSymbol
          if (gridLine.FromTick != null)
            symbol = gridLine.FromTick.Symbol;
          else if (gridLine.InteriorTicks?.Length > 0)
            symbol = gridLine.InteriorTicks[0].Symbol;
          break;
        case GridElementType.Label:
          // The template type is taken from the from-tick endpoint only; with no from tick, no
          // endpoint or no matching template, the symbol stays null.
          if (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate is CIMSimpleGridLabelTemplate)
            symbol = (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate as CIMSimpleGridLabelTemplate).Symbol;

          if (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate is CIMReferenceGridLabelTemplate)
            symbol = (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate as CIMReferenceGridLabelTemplate).Symbol;
          
          if (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate is CIMCustomGridLabelTemplate)
            symbol = (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate as CIMCustomGridLabelTemplate).Symbol;
          break;
      }

      return symbol;
    }

    /// <summary>
    /// Each check overwrites the result, so the last matching type decides; a grid of none of the
    /// four types gives null.
    /// </summary>
    private CIMGridLine[] GetGridLines(CIMMapGrid mapGrid)
    {
      CIMGridLine[] result = null;
      if (mapGrid is CIMMeasuredGrid)
        result = (mapGrid as CIMMeasuredGrid).GridLines;
      if (mapGrid is CIMGraticule)
        result = (mapGrid as CIMGraticule).GridLines;
      if (mapGrid is CIMReferenceGrid)
        result = (mapGrid as CIMReferenceGrid).GridLines;
      if (mapGrid is CIMCustomGrid)
        result = (mapGrid as CIMCustomGrid).GridLines;

      return result;
    }

    private void SetGridSymbol(CIMSymbolReference symbol)
    {
      var mapGrid = Style as CIMMapGrid;
      if (mapGrid == null)
        return;
      
      // For a CIMCustomGrid none of these checks match, so gridLines stays null and the method
      // returns before committing.
      CIMGridLine[] gridLines = null;
      if (mapGrid is CIMGraticule)
        gridLines = (mapGrid as CIMGraticule).GridLines;
      else if (mapGrid is CIMMeasuredGrid)
        gridLines = (mapGrid as CIMMeasuredGrid).GridLines;
      else if (mapGrid is CIMReferenceGrid)
        gridLines = (mapGrid as CIMReferenceGrid).GridLines;

      if (gridLines == null)
        return;

      // Every grid line with the component name is updated, not just the last one that
      // GetGridSymbol reads.
      foreach (var gridLine in gridLines)
      {
        if (gridLine.Name != ComponentName)
          continue;
        
        if (gridLine.ElementType == GridElementType.Line)
        {
          gridLine.Symbol = symbol;
        }
        else if (gridLine.ElementType == GridElementType.Tick)
        {
          // The from tick and, if present, the to tick get the symbol. Without a from tick, only
          // the first interior tick changes.
          if (gridLine.FromTick != null)
          {
            gridLine.FromTick.Symbol = symbol;
            if (gridLine.ToTick != null)
              gridLine.ToTick.Symbol = symbol;
          }
          else if (gridLine.InteriorTicks?.Length > 0)
          {
            gridLine.InteriorTicks[0].Symbol = symbol;
          }
        }
        else // ElementType == Label
        {
          // The symbol is written to both endpoint templates when they share a type, so they stay
          // equal. The template type is taken from the from-tick endpoint only.
          if (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate is CIMSimpleGridLabelTemplate)
          {
            (gridLine.FromTick.GridEndpoint.GridLabelTemplate as CIMSimpleGridLabelTemplate).Symbol = symbol;
            if (gridLine.ToTick?.GridEndpoint?.GridLabelTemplate is CIMSimpleGridLabelTemplate)
              (gridLine.ToTick.GridEndpoint.GridLabelTemplate as CIMSimpleGridLabelTemplate).Symbol = symbol;
          }
          if (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate is CIMReferenceGridLabelTemplate)
          {
            (gridLine.FromTick.GridEndpoint.GridLabelTemplate as CIMReferenceGridLabelTemplate).Symbol = symbol;
            if (gridLine.ToTick?.GridEndpoint?.GridLabelTemplate is CIMReferenceGridLabelTemplate)
              (gridLine.ToTick.GridEndpoint.GridLabelTemplate as CIMReferenceGridLabelTemplate).Symbol = symbol;
          }
          if (gridLine.FromTick?.GridEndpoint?.GridLabelTemplate is CIMCustomGridLabelTemplate)
          {
            (gridLine.FromTick.GridEndpoint.GridLabelTemplate as CIMCustomGridLabelTemplate).Symbol = symbol;
            if (gridLine.ToTick?.GridEndpoint?.GridLabelTemplate is CIMCustomGridLabelTemplate)
              (gridLine.ToTick.GridEndpoint.GridLabelTemplate as CIMCustomGridLabelTemplate).Symbol = symbol;
          }
        }
      }

      // The commit happens once after all lines are written, even if no line matched the name.
      CatalogStyleManager.ActiveStylePlugIn?.Commit();
    }
  }
}
