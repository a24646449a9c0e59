/*
 * Catalog style plug-in for legend item styles. It lists six components, the whole legend item
 * plus five text parts, and maps the component chosen in the base class to the matching text
 * symbol on the loaded CIMLegendItem, for both reading and writing.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;

namespace ArcGIS.Desktop.Internal.Layouts.Styles
{
  internal class LegendItemCatalogStyle : CatalogStylePlugInBase
  {
    internal override Type ObjectType => typeof(CIMLegendItem);

    internal override StyleItemType StyleItemType => StyleItemType.LegendItem;

    internal override CatalogStyleContentItem[] GetContentItems(object style)
    {
      var contentItems = new List<CatalogStyleContentItem>();

      // The first entry edits the item as a whole; GetLegendItemSymbol and SetLegendItemSymbol
      // have no branch for its name, so Symbol is null and SetSymbol changes nothing, though it
      // still commits.
      contentItems.Add(new CatalogStyleContentItem(Resources.SELegendItem, ElementPartOptionsPlugInVM));
      // The five text parts share one text symbol view model, and only ComponentName tells them
      // apart.
      contentItems.Add(new CatalogStyleContentItem(Resources.SELegendGroupLayerName, TextSymbolPlugInVM));
      contentItems.Add(new CatalogStyleContentItem(Resources.SELegendLayerName, TextSymbolPlugInVM));
      contentItems.Add(new CatalogStyleContentItem(Resources.SELegendHeading, TextSymbolPlugInVM));
      contentItems.Add(new CatalogStyleContentItem(Resources.SELegendLabel, TextSymbolPlugInVM));
      contentItems.Add(new CatalogStyleContentItem(Resources.SELegendDescription, TextSymbolPlugInVM));

      return contentItems.ToArray();
    }

    internal override CIMSymbolReference Symbol => GetLegendItemSymbol();

    internal override void SetSymbol(CIMSymbolReference symRef)
    {
      if (Style is CIMLegendItem)
        SetLegendItemSymbol(symRef);
    }

    internal override ElementPanelVMBase CreatePanel()
    {
      if (Style is CIMLegendItem == false)
        return null;

      // This returns null when the created instance is not an ElementPanelVMBase.
      var panelVM = Activator.CreateInstance(typeof(LegendItemPanelVM)) as ElementPanelVMBase;
      if (panelVM != null)
        panelVM.IsStyle = true;

      return panelVM;
    }

    CIMSymbolReference GetLegendItemSymbol()
    {
      var legendItem = Style as CIMLegendItem;
      if (legendItem == null)
        return null;

      CIMSymbolReference symbol = null;

      // ComponentName is compared with the same resource strings used as content item names; for
      // example, after ShowContent on the heading item, HeadingSymbol is returned.
      if (ComponentName == Resources.SELegendGroupLayerName)
        symbol = legendItem.GroupLayerNameSymbol;
      else if (ComponentName == Resources.SELegendLayerName)
        symbol = legendItem.LayerNameSymbol;
      else if (ComponentName == Resources.SELegendHeading)
        symbol = legendItem.HeadingSymbol;
      else if (ComponentName == Resources.SELegendLabel)
        symbol = legendItem.LabelSymbol;
      else if (ComponentName == Resources.SELegendDescription)
        symbol = legendItem.DescriptionSymbol;

      return symbol;
    }

    void SetLegendItemSymbol(CIMSymbolReference symbol)
    {
      var legendItem = Style as CIMLegendItem;
      if (legendItem == null)
        return;

      if (ComponentName == Resources.SELegendGroupLayerName)
        legendItem.GroupLayerNameSymbol = symbol;
      else if (ComponentName == Resources.SELegendLayerName)
        legendItem.LayerNameSymbol = symbol;
      else if (ComponentName == Resources.SELegendHeading)
        legendItem.HeadingSymbol = symbol;
      else if (ComponentName == Resources.SELegendLabel)
        legendItem.LabelSymbol = symbol;
      else if (ComponentName == Resources.SELegendDescription)
        legendItem.DescriptionSymbol = symbol;

      // The change is committed through the active plug-in, if there is one, and this runs even
      // when no component name matched.
      CatalogStyleManager.ActiveStylePlugIn?.Commit();
    }
  }
}
