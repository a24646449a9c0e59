/*
 * Holds the private state of a scatter plot chart view model derived from ChartViewModelBase. The
 * state falls into three groups. The first is the general section: field lists for the x, y and z
 * axes, relay commands, and series and color flags. The second is the display section: trend-line,
 * color-swatch and symbol settings. The third is the processing section: a sketch toolset, custom
 * geometry, symbol and bubble sizes, and engine flags. This part of the class declares fields
 * only, so any order of use lives elsewhere in the class.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ArcGIS.Desktop.Charts
{
    internal partial class ScatterPlotDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Each axis pairs a plain List of FieldInfo with a CollectionViewSource. In WPF, a
        /// CollectionViewSource wraps a source collection in a view that bindings can sort, filter
        /// and group without changing the list itself.
        /// </summary>
        private List<FieldInfo> _xAxisFieldList;
        private CollectionViewSource _xAxisFieldsCollectionVS;

        private List<FieldInfo> _yAxisFieldList;
        private CollectionViewSource _yAxisFieldsCollectionVS;

        private List<FieldInfo> _zFieldList;
        private CollectionViewSource _zFieldsCollectionVS;

        /// <summary>
        /// Category and tooltip have a view source field, but no matching list field is declared in
        /// this part.
        /// </summary>
        private CollectionViewSource _categoryCollectionVS;

        private CollectionViewSource _tooltipCollectionVS;

        // General Section UI
        private RelayCommand _seriesSelectionChangeCmd;
        private RelayCommand _seriesRowEditingCmd;
        private RelayCommand _seriesSymbolImageClickedCmd;
        private Dictionary<string, string> _cvPairs;
        private bool _bSeriesInfoListPopulated;
        private int _seriesInfoCollectionLastValidSelectedIndex;
        private string _selectionCountText;
        private bool _bSeriesUpdating;
        private bool _bSeriesColorsFromLayer;
        private bool _bMixedColorSwatches;
        private bool _bIsColorMatch;
        private CIMColor _seriesSelectedColor;
        private bool _multiSeriesChart_SingleChart;
        private bool _multiSeriesChart_GridChart;
        private int _miniChartsPerRow;
        private bool _bShowPreviewChart;
        private bool _bGridChartReset;
        private SeriesDisplayType _eCheckedSeriesDisplay;
        private int _seriesDisplaySelectedIndex;

        // Display Section UI
        private int _displaySelectedIndex;
        private int _sortDirectionSelectedIndex;
        private ColorRampItem _displayColorRamp;
        private bool _bMetadataUpdating;
        private bool _bShowTrendLine;
        private bool _bShowPValue;
        private bool _bShowColorPicker;
        private CIMColor _selectedColor;
        private CIMChartLineSymbolProperties _selectedLineSymbol;
        private CIMChartMarkerSymbolProperties _selectedMarkerSymbol;
        private ColorSwatchesHelper _trendLineSwatchesHelper;
        private ColorRampItem _paletteColorRamp;
        private ChartLineDashStyle _trendLineStyle;
        private string _regressionEquation;
        private string _rSquared;
        private int _trendLineFitSelectedIndex;
        /// <summary>
        /// Holds the Unicode superscript digits from zero to nine in order, so the character at
        /// index n is the superscript of digit n. For example, index 2 gives '²' and index 1 then 0
        /// gives '¹⁰'.
        /// </summary>
        private const string _superscriptDigits = "⁰¹²³⁴⁵⁶⁷⁸⁹";
        private bool _trendErrorState;
        private ColorSwatchesHelper _pointColorSwatchesHelper;
        private UIElement _currentColorButton;

        // Processing Section UI
        private SketchToolset _sketchToolset;
        private bool _useCustomAOI;
        /// <summary>
        /// Written with its full namespace, which keeps the type distinct from any other type named
        /// Geometry among the imported namespaces.
        /// </summary>
        private ArcGIS.Core.Geometry.Geometry _customAOIGeom;
        private int _selectedSymbolSizeType;
        private double _symbolSize;
        private double _bubbleMinSize;
        private double _bubbleMaxSize;
        private bool _bDBMSEngineEnabled;
        private bool _bSSPSupported;
        private bool _bSSPEnabled;
        private bool _bIsAggregated;
        /// <summary>
        /// CancelableProgressorSource supplies a progressor whose operation the user can cancel.
        /// </summary>
        private CancelableProgressorSource _cps;
    }
}
