/*
 * Filters a batch of item descriptions before they are added to the map, going by their type IDs:
 * raster items must pass a time-series render check and then a display-optimization step, and PDF
 * items go through the raster module's PDF options call. Items that fail are dropped, and the
 * survivors come back in their original order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Arcade;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;

using ArcGIS.Desktop.Internal.Catalog;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;


using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Views;

using ArcGIS.Desktop.Internal.Mapping.Symbology;




using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;

using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map : PropertyChangedBase, ILayerContainerInternal, IStandaloneTableContainerInternal, IElementContainerInternal, IMetadataInfo, IArcadeEvaluatorObject
  {
    #region Private members
    private async Task<ItemInfoValue[]> FindDatasourcesRastersAsync(ItemInfoValue[] itemInfoValues)
    {
      var rasterMtitIndexItems = itemInfoValues.Where(i => i.typeID.StartsWith("raster")).ToList();
      var pdfMtitItems = itemInfoValues.Where(i => i.typeID.EndsWith("pdf")).ToList();

      // With nothing to check, the caller's array is returned as is, and the raster module is
      // never looked up.
      if (rasterMtitIndexItems.Count == 0 && pdfMtitItems.Count == 0)
        return itemInfoValues;

      var rasterModule = Utilities.FindDataSourcesRasterModule();
      // Without the raster module no filtering happens, so every item is kept.
      if (rasterModule is null)
        return itemInfoValues;

      // Removals only affect this copy, so the caller's array stays intact and the survivors keep
      // their original order.
      var newValues = new List<ItemInfoValue>(itemInfoValues);

      if (rasterMtitIndexItems.Count > 0)
      {
        foreach (var rasterMtitIndexItem in rasterMtitIndexItems)
        {
          //<Optimizer and Time-Slider!>
          if (!await rasterModule.CheckTimeSeriesRender(rasterMtitIndexItem, null))
          {
            newValues.Remove(rasterMtitIndexItem);
            // Skipping here means a raster that fails the time-series check is never passed to the
            // optimization step.
            continue;
          }
          //<Optimizer>               
          if (!await rasterModule.OptimizeForDisplayIfRasterDataAsync(rasterMtitIndexItem.catalogPath))
            newValues.Remove(rasterMtitIndexItem);
        }
      }

      if (pdfMtitItems.Count > 0)
      {
        foreach (var pdfItem in pdfMtitItems)
        {
          bool? pdfOptionsShown = await rasterModule.ShowPDFOptions(pdfItem.catalogPath);
          // Only a null result drops the PDF, while true and false both keep it.
          if (pdfOptionsShown == null)
            newValues.Remove(pdfItem);
        }
      }

      return newValues.ToArray();
    }
    #endregion private members
  }
}
