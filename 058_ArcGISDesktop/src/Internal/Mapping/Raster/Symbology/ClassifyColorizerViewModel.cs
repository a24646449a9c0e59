/*
 * Supports a raster classify colorizer view model with two helpers. One converts a CIM number
 * format for the histogram. The other inserts a new class break into the colorizer, keeps the
 * bounds ordered, switches the method to manual interval and assigns the colorizer back to the
 * layer.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.Renderer;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  public partial class ClassifyColorizerViewModel : ColorizerViewModelBase, IDataErrorInfo
  {
    #region Private Methods
    /// <summary>
    /// Awaits the MappingModule interop conversion with no progressor, then stores the result on
    /// the current HistogramProperties instance.
    /// </summary>
    private async Task UpdateHistogramNumberFormatAsync(CIMNumberFormat value)
    {
      HistogramProperties rasterHistogramProperties = this.HistogramProperties;
      rasterHistogramProperties.NumberFormat = await MappingModule.GetNumberFormatInterop(value, Progressor.None);
    }

    private Task ChangeClassBreaks_By_InsertClassBreak(IInternalBasicRasterLayer layer, CIMRasterClassifyColorizer colorizer, double newUpperBreakValue, string newLabel)
    {
      ArcGIS.Core.CIM.CIMRasterClassBreak newManualClassBreak = new ArcGIS.Core.CIM.CIMRasterClassBreak() { Description = string.Empty, Label = newLabel };
      // The new break takes the color of the nearest existing break above it, so First throws if
      // no break has a greater upper bound.
      newManualClassBreak.Color = colorizer.ClassBreaks.Where(p => p.UpperBound > newUpperBreakValue).OrderBy(p => p.UpperBound).First().Color;
      newManualClassBreak.UpperBound = newUpperBreakValue;

      var existingClassBreakList = colorizer.ClassBreaks.ToList();

      // The insert index is the count of smaller bounds. For example, bounds 10, 20, 30 and a new
      // value of 25 give index 2, so the list becomes 10, 20, 25, 30.
      if (!colorizer.ShowInAscendingOrder)
        existingClassBreakList.Insert(existingClassBreakList.Where(p => p.UpperBound < newUpperBreakValue).Count(), newManualClassBreak);
      else
        existingClassBreakList.Insert(existingClassBreakList.Where(p => p.UpperBound < newUpperBreakValue).Count(), newManualClassBreak);

      SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);

      colorizer.ClassBreaks = existingClassBreakList.ToArray();

      // the list is now sorted according to the selection mechanism, we need to apply the new or existing min value to the first break
      colorizer.MinimumBreak = Math.Min(colorizer.MinimumBreak, newUpperBreakValue);

      // Keeps the class count in step with the enlarged break array.
      NumberOfClasses = colorizer.ClassBreaks.Length;

      //So we change the drop down to manual.
      if (colorizer.ClassificationMethod != ClassificationMethod.ManualInterval)
      {
        colorizer.ClassificationMethod = ClassificationMethod.ManualInterval;
      }

      // Assigning the colorizer back to the layer applies the edited breaks.
      layer.Colorizer = colorizer;

      // Runs synchronously and returns an already completed task.
      return Task.FromResult<int>(0);
    }
    #endregion Private Methods
  }
}
