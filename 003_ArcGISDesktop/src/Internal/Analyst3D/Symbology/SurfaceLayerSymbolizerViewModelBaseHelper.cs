/*
 * Opens the symbol picker for one legend class of a surface layer selected in a wrapped symbolizer
 * view model. ShowSymbolPickerAsync maps the class's symbol type to a style item type and gets the
 * layer's symbology content provider and renderers. It then fetches the class's current symbol as
 * XML, shows the picker page and reselects the class. Any exception thrown along this path is
 * caught and written to trace. QueryTinRendererFromType separately finds the first renderer of a
 * given type and its position.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Diagnostics;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Catalog.Symbology;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  internal class SurfaceLayerSymbolizerViewModelBaseHelper
  {
    /// <summary>
    /// Null when the parameterless constructor is used and the property is never set;
    /// ShowSymbolPickerAsync then returns without doing anything.
    /// </summary>
    private ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerViewModelBase _symbolizerVMBase;
    public SurfaceLayerSymbolizerViewModelBaseHelper(ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerViewModelBase symbolizerVMBase)
    {
      this._symbolizerVMBase = symbolizerVMBase;
    }

    public SurfaceLayerSymbolizerViewModelBaseHelper()
    {

    }

    public ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerViewModelBase SymbolizerViewModelBase
    {
      get { return this._symbolizerVMBase; }
      set { this._symbolizerVMBase = value; }
    }

    internal async Task ShowSymbolPickerAsync(ArcGIS.Desktop.Mapping.LegendClass selectedLegendClass)
    {
      try
      {
        // This and the later throws go to the catch below, so callers never see them, only trace
        // output.
        if (selectedLegendClass == null )
        {
          throw new System.Exception("ShowSymbolPickerAsync : legend class is null");
        }

        // A class that cannot be edited returns quietly, with no picker and no trace output.
        if (selectedLegendClass.CanEditSymbol == false)
        {
          return;
        }

        string symbolType = (selectedLegendClass as ArcGIS.Desktop.Internal.Mapping.IInternalLegendClass).SymbolType;
        if (string.IsNullOrEmpty(symbolType))
        {
          throw new System.Exception("ShowSymbolPickerAsync : symnbolType is null");
        }

        // Zero marks an unmapped type: any string other than the four cases leaves it at 0, and
        // the method returns early.
        StyleItemType styleItemType = 0;
        switch (symbolType)
        {
          case "Point":
            styleItemType = StyleItemType.PointSymbol;
            break;
          case "Line":
            styleItemType = StyleItemType.LineSymbol;
            break;
          case "Polygon":
            styleItemType = StyleItemType.PolygonSymbol;
            break;
          case "Text":
            styleItemType = StyleItemType.TextSymbol;
            break;
        }
        if (styleItemType == 0)
        {
          return;
        }

        if (_symbolizerVMBase == null)
        {
          return;
        }

        // The selected layer must be a SurfaceLayer; any other layer type throws and is logged.
        ArcGIS.Desktop.Analyst3D.SurfaceLayer selectedSurfaceLayer = _symbolizerVMBase.SelectedLayer as ArcGIS.Desktop.Analyst3D.SurfaceLayer;
        if (selectedSurfaceLayer == null)
        {
          throw new System.Exception("ShowSymbolPickerAsync Initialize failed");
        }

        SurfaceLayerSymbologyContentProvider contentProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(selectedSurfaceLayer);
        if (contentProvider == null)
        {
          throw new System.Exception("ShowSymbolPickerAsync : GetLayerSymbologyContentProvider returned null");
        }

        CIMTinRenderer[] selectedTinRenderers = await selectedSurfaceLayer.QueryRenderers();
        if (selectedTinRenderers == null)
        {
          throw new System.Exception("ShowSymbolPickerAsync : symbolizers are null");
        }

        // The symbol is looked up by project ID, map URI, layer URI and the legend class's group
        // and class indexes.
        string symbolXML = await ArcGIS.Desktop.Analyst3D.Analyst3DModule.MappingInternal.QueryLayerSymbolAsync(ArcGIS.Desktop.Core.Project.Current.GetID(), selectedSurfaceLayer.Map.URI, selectedSurfaceLayer.URI, selectedLegendClass.GroupIndex, selectedLegendClass.ClassIndex, -1, ArcGIS.Desktop.Internal.Mapping.RendererTarget.RendererTargetArea, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
        if (string.IsNullOrEmpty(symbolXML))
        {
          throw new System.Exception("ShowSymbolPickerAsync : symnbolXML is null");
        }

        // The picker takes a list of symbol XML; here it holds exactly the one fetched symbol.
        List<string> xmlOfSymbols = new List<string>();
        xmlOfSymbols.Add(symbolXML);
        await contentProvider.ShowSymbolPickerPage(_symbolizerVMBase, styleItemType, selectedSurfaceLayer.Map.DefaultViewingMode, xmlOfSymbols);

        // Runs only after the picker page's task completes, so the class is reselected once the
        // picker returns.
        _symbolizerVMBase.ResetSelectedLegendClass(selectedLegendClass, -1);
      }
      catch (System.Exception ex)
      {
        // Only the message is logged, between fixed begin and end marker lines, and not the stack
        // trace.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Increments the index before each type test, so on a match it is that renderer's position;
    /// for [A, B] where only B is a T, it returns B with index 1. With no match it returns null and
    /// leaves the index at length − 1, or −1 for an empty array.
    /// </summary>
    public CIMTinRenderer QueryTinRendererFromType<T>(CIMTinRenderer[] rendererArray, out int rendererIndex)
    {
      rendererIndex = -1;
      foreach (CIMTinRenderer tinRenderer in rendererArray)
      {
        rendererIndex = rendererIndex + 1;
        if (tinRenderer is T)
        {
          return tinRenderer;
        }
      }
      return null;
    }
  }
}
