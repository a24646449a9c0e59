/*
 * Decides how a chart series color swatch is drawn from a feature layer's renderer, and builds a
 * small preview image from a renderer's color ramp. It also holds shared static chart resources:
 * image folder URIs, a color palette, format and theme collections, and combo-box option lists.
 * Both async methods read the layer renderer inside QueuedTask.Run, then inspect the returned CIM
 * object after the await. The series-type options call Application.Current.FindResource while the
 * static fields are initialized, so the WPF application and those resource keys must exist before
 * ChartUtils is first used.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Charts.LocalResources;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using ArcGIS.Desktop.Charts.Ribbon;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// helper class
  /// </summary>
  internal static partial class ChartUtils
  {
    /// <summary>
    /// Determine how to draw the color swatch in series options.
    /// </summary>
    /// <param name="mapMember">The selected feature layer</param>
    /// <param name="nSeries">The number of current series</param>
    /// <param name="fieldName">The current series y axis field</param>
    /// <param name="splitFieldName"> The current split field</param>
    /// <returns></returns>
    public static async Task<Tuple<ChartColorType, bool>> GetColorType_Box(MapMember mapMember, int nSeries, string fieldName, string splitFieldName)
    {
      // A null member or any non-feature layer falls back to theme colors with the swatch
      // disabled.
      if (!(mapMember is FeatureLayer featureLayer))
        return new Tuple<ChartColorType, bool>(ChartColorType.ByTheme, false);

      // GetRenderer runs inside QueuedTask.Run, and only the resulting CIM object is examined
      // after the await.
      ArcGIS.Core.CIM.CIMRenderer cimRenderer =
        await QueuedTask.Run(() => featureLayer.GetRenderer(), TaskCreationOptions.None);

      // A simple renderer draws every feature with one symbol, so a single series can reuse that
      // symbol's color.
      if (cimRenderer is CIMSimpleRenderer cimSimpleRenderer)
      {
        // Only point symbols have their colors checked; other symbol types go straight to the
        // series-count test.
        if (cimSimpleRenderer.Symbol?.Symbol is CIMPointSymbol cimPointSymbol)
        {
					//Set the color type based on the color of the point symbol.
					//Some symbols do not have an RGB color.  Chart color type is disabled in that case.
					//Picture markers should not display their RGB colors in the chart - use white for the series color.
					List<CIMColor> colors = new List<CIMColor>();
					// Collects the symbol's colors into the list.
					SymbolUtil.GetSymbolColor(cimPointSymbol, false, colors);
					// Transparent white counts as "no color". All returns true on an empty list,
					// so a symbol yielding no colors also disables the swatch.
					CIMColor nullColor = new CIMRGBColor() { Alpha = 0, R = 255, G = 255, B = 255 };
					if (colors.All(c => CIMColor.AreEqual(c, nullColor)))
						return new Tuple<ChartColorType, bool>(ChartColorType.ByTheme, false);

					// Only the first symbol layer is checked for a picture marker.
					if ((cimPointSymbol.SymbolLayers?.Length > 0) &&
						(cimPointSymbol.SymbolLayers[0] is CIMPictureMarker))
					{
						return new Tuple<ChartColorType, bool>(ChartColorType.ByTheme, false);
					}
				}
				//By theme Color and selection highlight color
				if (nSeries > 1)
          return new Tuple<ChartColorType,bool>(ChartColorType.ByTheme, false);

        // Reached when nSeries is 0 or 1: one color, and true enables the selection highlight
        // color.
        return new Tuple<ChartColorType, bool>(ChartColorType.OneColor, true);   // mono color and selected color
      }

      // Only a unique value renderer keyed on exactly one field is considered; multi-field
      // renderers and all other renderer types reach the final fallback.
      if (cimRenderer is CIMUniqueValueRenderer cimUniqueValueRenderer)
      {
        //test for unique value renderer on the fly  
        if (cimUniqueValueRenderer.Fields?.Length == 1)
        {
          //Multi color by attribute
          if (!String.IsNullOrEmpty(splitFieldName) && cimUniqueValueRenderer.Fields[0] == splitFieldName)
            return new Tuple<ChartColorType, bool>(ChartColorType.OneColor, true);

          //Coloring by the field of a single series chart will always resolve to one color.       
          if (!String.IsNullOrEmpty(fieldName) && cimUniqueValueRenderer.Fields[0] == fieldName)
          {
            // The renderer field equals the y field. For example, two series with fieldName "Pop"
            // matching the renderer give ByTheme/false, while one series gives OneColor/false,
            // with no selection highlight.
            if (nSeries > 1)
              return new Tuple<ChartColorType, bool>(ChartColorType.ByTheme, false);

            return new Tuple<ChartColorType, bool>(ChartColorType.OneColor, false);
          }          
        }
      }
      
      // Default for unmatched renderers and for unique value cases where neither field matches.
      return new Tuple<ChartColorType, bool>(ChartColorType.ByTheme, false);
    }
    private static string _install_path = "";

    #region Font style and images defined for chart object
    #region image related

    /// <summary>
    /// Pack URI prefix for the light-theme images; an image file name is appended to it.
    /// </summary>
    internal static string ArcGISResourceFolder = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";

    /// <summary>
    /// Same prefix form, pointing at the dark-theme image folder.
    /// </summary>
    internal static string ArcGISDarkResourceFolder = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/DarkImages/";

    #endregion

    // paried colors input from user (except grey 153, 153, 153)
    private static readonly Color3[] _colorPalette =
{
        new Color3 (166, 206, 227),
        new Color3 (31, 120, 180),
        new Color3 (178, 223, 138),
        new Color3 (51, 160, 44),
        new Color3 (251, 154, 153),
        new Color3 (227, 26, 28),
        new Color3 (253, 191, 111),
        new Color3 (255, 127, 0),
        new Color3 (202, 178, 214),
        new Color3 (106, 61, 154)
    };

    /// <summary>
    /// Holds three uint channel values; the palette entries all lie in 0–255.
    /// </summary>
    internal class Color3 : Tuple<uint, uint, uint>
    {
      internal Color3(uint c1, uint c2, uint c3) : base(c1, c2, c3)
      {
      }
    }
    #endregion

    #region common

    /// <summary>
    /// "&lt;Match Layer Symbology&gt;"
    /// </summary>
    internal static string fieldMatchLayerSymbology = "<Match Layer Symbology>";							  
    
    #endregion

    #region Format Related Resource
    public static string g_lastFolder = "";
    //
    // Summary:
    //     Singleton instance of Chart Format element
    private static FormatElement _currentFormatElement = null;

    private static ObservableCollection<FormatElement> _formatElements = null;

    internal static ObservableCollection<ChartThemeGalleryItem> _themeItemCollection = null;
    #endregion

    #region Common utils for export dialog and format dialog
    //ArcGIS.Desktop.Internal.Mapping.CommonControls.SupportedNumberFormat
    internal static readonly List<SupportedNumberFormat> AvailableNumberFormats = new List<SupportedNumberFormat>()
    {
      SupportedNumberFormat.General,
      SupportedNumberFormat.Numeric,
      SupportedNumberFormat.Percentage,
      SupportedNumberFormat.Exponential,
      SupportedNumberFormat.Currency,
    };

    //ArcGIS.Desktop.Internal.Mapping.CommonControls.SupportedNumberFormat
    internal static readonly List<SupportedNumberFormat> AvailableDateFormats = new List<SupportedNumberFormat>()
    {
      SupportedNumberFormat.Date,
    };

    /// <summary>
    /// Starts null, so readers must handle a missing brush.
    /// </summary>
    public static Brush CheckerboardBackgroundBrush = null;

		#endregion

		#region Data Binding Source
		/// <summary>
		/// Starts null, like the other binding-source collections below, so each must be checked
		/// before binding.
		/// </summary>
		internal static ObservableCollection<ComboBoxOption<ChartLineDashStyle>> _lineStyleItemCollection = null;

    internal static ObservableCollection<ComboBoxOption<ChartMarkerSymbolStyle>> _pointStyleItemCollection = null;

    internal static ObservableCollection<ComboBoxOption<ChartTrendLineFitType>> _trendLineFitItemCollection = null;

    internal static ObservableCollection<ComboBoxOption<ProfileGraphVariableInYAxis>> _profileGraphVariableInYAxisItemCollection = null;

    internal static ObservableCollection<ComboBoxOption<ProfileGraphLineSeriesType>> _profileGraphLineSeriesTypeItemCollection = null;

    /// <summary>
    /// Built during type initialization. FindResource throws if a key is missing, and "as
    /// ImageSource" yields null if the resource is another type.
    /// </summary>
    public static List<ComboBoxOption<SeriesType>> SeriesTypeOptionsCollection = new List<ComboBoxOption<SeriesType>>()
    {
      new ComboBoxOption<SeriesType>(SeriesType.enumSeriesType_Bar, Application.Current.FindResource("Bar_Chart16") as ImageSource, ChartPaneRes.SeriesTypeBar, "", ""),

      new ComboBoxOption<SeriesType>(SeriesType.enumSeriesType_Line, Application.Current.FindResource("Line_Chart16") as ImageSource, ChartPaneRes.SeriesTypeLine, "", "")
    };

    /// <summary>
    /// These options have no image, and list order sets the order shown in the combo box.
    /// </summary>
    public static List<ComboBoxOption<ChartDataTransformationType>> TransformationTypeOptionsCollection = new List<ComboBoxOption<ChartDataTransformationType>>()
    {
      new ComboBoxOption<ChartDataTransformationType>(ChartDataTransformationType.None, null, ChartPaneRes.TransformationNone, "", ""),      
      new ComboBoxOption<ChartDataTransformationType>(ChartDataTransformationType.Logarithmic, null, ChartPaneRes.TransformationLog, "",""),
			new ComboBoxOption<ChartDataTransformationType>(ChartDataTransformationType.SquareRoot, null, ChartPaneRes.TransformationSqrt, "",""),
			new ComboBoxOption<ChartDataTransformationType>(ChartDataTransformationType.Inverse, null, ChartPaneRes.TransformationInverse, "",""),
      new ComboBoxOption<ChartDataTransformationType>(ChartDataTransformationType.Box_Cox, null, ChartPaneRes.TransformationBoxCox, "","")
    };
		#endregion

		#region Subfunc in common service
    /// <summary>
    /// Create bitmapimage from the color ramp of the layer renderer
    /// </summary>
    /// <param name="mapMember"></param>
    /// <param name="isRect"></param>
    /// <returns></returns>
    public static async Task<ImageSource> GetLayerImage(MapMember mapMember, bool isRect)
    {
      // Returns null for a null member or any non-feature layer, the same as when no ramp is
      // found.
      if (!(mapMember is FeatureLayer featureLayer))
        return null;

      ArcGIS.Core.CIM.CIMRenderer cimRenderer =
        await QueuedTask.Run(() => featureLayer.GetRenderer(), TaskCreationOptions.None);

      // A reflection lookup finds a public ColorRamp property on the renderer's runtime type.
      // GetProperty returns null for renderer classes without one.
      var renderer = cimRenderer;
      var propertys = renderer.GetType().GetProperty("ColorRamp");
      CIMColorRamp ramp = null;
      if (propertys != null)
      {
        // "as" leaves ramp null if the property holds something other than a CIMColorRamp.
        ramp = propertys.GetValue(renderer) as CIMColorRamp;
      }

      // Without a ramp there is nothing to preview.
      if (ramp == null)
        return null;

      IPreviewBufferInterop iPreviewBufferInterop = null;
      try
      {
        // The preview patch is generated at 16 by 16.
        var height = 16;
        var width = 16;

        var item = new StyleItemInternal(StyleItemType.ColorRamp, ramp);

        // Color settings come from the active view, so the preview matches that view's color
        // handling.
        var cs = Utilities.CreateColorSettingsArgsFromActiveView(false);
        iPreviewBufferInterop = item.GeneratePreviewBuffer(new PatchShapeArgs() { patchHeight = height, patchWidth = width }, prepareForPrint: false, cs);
        // No buffer means no image, so the result is null.
        if (iPreviewBufferInterop == null)
          return null;

        // isRect selects 16 rather than 2 as the third size argument; the last argument stays 16.
        var source = BitmapUtil.CreateBitmapFromBuffer(iPreviewBufferInterop.GetBuffer(), iPreviewBufferInterop.GetSize(), isRect ? 16 : 2, 16);
        // Freezing makes the WPF image immutable, so it can be used from threads other than the
        // one that created it.
        source.Freeze();

        return source;
      }
      catch
      {
        // Any failure while building the preview also returns null, so callers see a single "no
        // image" outcome.
        return null;
      }
    }
    #endregion
  }
}
