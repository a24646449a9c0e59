/*
 * Lets the user define the scatter plot's Z value with an Arcade expression and shows or hides an
 * overlay graphic for a custom area of interest. The Z builder opens the expression dialog, seeded
 * either with the selected Z item's saved expression or with one built from its field name. When
 * the user clicks OK, it creates a named CIMExpressionInfo and either updates the list entry with
 * the same title or appends a new one, then selects it. The overlay toggle uses
 * _customAOIGraphicID, where -1 means no graphic, to decide whether to remove the graphic or draw
 * it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using FieldType = ArcGIS.Core.Data.FieldType;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Charts
{
  internal partial class ScatterPlotDataViewModel : ChartViewModelBase
  {
     #region Expression Builder Z
     /// <summary>
     /// Does nothing unless CanShowExpressionBuilder is true; any exception is caught and written
     /// to the trace output instead of reaching the caller.
     /// </summary>
     private async Task ScatterExpressionShowZBuilder()
     {
        try
        {
           if (CanShowExpressionBuilder)
           {
              // Prepare your CIMExpressionInfo
              var existingExpression = _zFieldSelectedItem.Expression;

              // Prepare a TextExpressionBuilder view model
              BasicExpressionViewModel expViewModel = new BasicExpressionViewModel(SelectedMapMember,
                 existingExpression != null ? existingExpression.Expression : SymbolizerUtils.MakeArcadeExpressionFromFieldName(_zFieldSelectedItem.FieldName),
                 existingExpression?.Title,
                 new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade },
                 LabelExpressionEngine.Arcade,
                 true, true, false);

              // Only numeric expressions are allowed because the resulting list entry is typed as
              // FieldType.Double.
              expViewModel.ExpressionReturnType = ExpressionReturnType.Numeric;
              expViewModel.ExpressionType = ExpressionType.GeometryAreaAndLength;

              // Prepare an ExpressionBuilderPopupViewModel
              ExpressionBuilderPopupViewModel popupViewModelCIM = new ExpressionBuilderPopupViewModel(expViewModel);

              // show the text expression builder dialog
              DialogManager.ShowDialog(popupViewModelCIM, null, null);

              // Update the popup editor control if the user clicked the OK button
              if (popupViewModelCIM.DialogResult == true)
              {
                 // Get the updated attributes for display in your Arcade popup editor control
                 var updatedExpressionInfo = new CIMExpressionInfo();
                 // Values are read back from expViewModel, which the dialog edited, not from the
                 // popup view model.
                 updatedExpressionInfo.Expression = expViewModel.Expression;
                 updatedExpressionInfo.Title = expViewModel.Title;

                 // Give a unique name, if one is not created
                 updatedExpressionInfo.Name = "e_" + Guid.NewGuid().ToString();

                 // Matching is by title, so re-editing an expression titled "Area" updates that
                 // one entry instead of adding a duplicate; plain field entries have no Expression
                 // and never match.
                 var selected = ZFieldList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
                 if (selected == null)
                 {
                    // The display name wraps the title in angle brackets, so the title Area
                    // appears as "<Area>".
                    ZFieldList.Add(new FieldInfo(updatedExpressionInfo.Name, @"<" + updatedExpressionInfo.Title + @">", FieldType.Double, updatedExpressionInfo));
                    ZFieldList = ZFieldList.ToList();
                    // The new entry was appended, so it is the last item after the copy.
                    ZFieldSelectedItem = ZFieldList[ZFieldList.Count - 1];
                 }
                 else
                 {
                    selected.Expression = updatedExpressionInfo;
                    // The entry gets the freshly generated name on every OK, even when its title
                    // is unchanged.
                    selected.FieldName = updatedExpressionInfo.Name;
                    ZFieldList = ZFieldList.ToList();                       // notify everyone
                    if (selected == ZFieldSelectedItem)                     // nothing changed
                    {
                       // Selecting the same item again would be skipped, so the chart is refreshed
                       // directly with the edited expression.
                       UpdateChartProperties(true);
                    }
                    else
                    {
                       ZFieldSelectedItem = selected;
                    }
                 }
              }
           }
        }
        catch (Exception ex)
        {
           // Only the exception message is logged, framed by marker lines.
           System.Diagnostics.Trace.WriteLine("--- Scatter expr Z: begin ---");
           System.Diagnostics.Trace.WriteLine(ex.Message);
           System.Diagnostics.Trace.WriteLine("--- Scatter expr Z : end ---");
        }
     }
     #endregion

     #region Custom AOI Color and Bounds

     /// <summary>
     /// Toggles the AOI overlay: a second call removes the graphic the first call added.
     /// </summary>
     private async Task ToggleCustomLocationGraphicAsync()
     {
        if (_customAOIGraphicID >= 0)
        {
           _sketchToolset?.RemoveOverlayGraphic(_customAOIGraphicID);
           // The ID is reset even when _sketchToolset is null, so the next call tries to draw
           // again.
           _customAOIGraphicID = -1;
        }
        else if (_customAOIGeom != null && UseCustomAOI && _sketchToolset != null)
        {
           // The swatch color comes first, then the first scatter series' marker color, then red
           // as the final fallback.
           CIMColor color = PointColorSwatchesHelper?.ColorSwatchesSymbol?.GetColor();
           if (color == null)
           {
              // Get color from first series
              var cim = await SelectedChart.getCIMChartAsync();
              color = (cim?.Series?.FirstOrDefault() as CIMChartScatterSeries)?.MarkerSymbolProperties?.Color;
              color ??= ColorFactory.Instance.RedRGB;
           }

           var polygonSymbol = await _sketchToolset.MakeSymbolForGeometryAsync(_customAOIGeom, color);
           // The returned ID is stored so the next toggle can remove this graphic.
           _customAOIGraphicID = await _sketchToolset.AddOverlayGraphicAsync(_customAOIGeom, polygonSymbol);
        }
     }

     #endregion

     #region Enums

     /// <summary>
     /// Callback type for tab property changes; canUpdate defaults to true when omitted.
     /// </summary>
     public delegate Task TabPropertyChange(string propertyName, object propertyValue, bool canUpdate = true);

     #endregion
  }
}
