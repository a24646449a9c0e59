/*
 * Declares the state of a bar chart view model, as a partial class deriving from
 * ChartViewModelBase, with no methods of its own. Backing fields are grouped by feature: axis
 * field lists with their collection view sources, aggregation choices, series commands, symbology
 * colors, multi-series grid layout, category sorting, moving average lines, the null category,
 * time binning and engine flags. Each field holds its initializer or its type's default, so lists,
 * commands and colors start null, and most flags start false.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using FontFamily = System.Windows.Media.FontFamily;
using FontStretch = System.Windows.FontStretch;
using FontStyle = System.Windows.FontStyle;
using FontStyles = System.Windows.FontStyles;
using FontWeight = System.Windows.FontWeight;
using FontWeights = System.Windows.FontWeights;
using SR = ArcGIS.Desktop.Charts.Properties.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using DataViewDrawing = System.Windows.Media.DrawingVisual;
namespace ArcGIS.Desktop.Charts
{
  internal partial class BarChartDataViewModel : ChartViewModelBase
  {
    #region Bar chart data-related properties...
    private List<FieldInfo> _xAxisList = null;
    private CollectionViewSource _xAxisCollectionVS = null;

    /// <summary>
    /// The y-axis list holds FieldInfoWithCheck entries, while the x-axis list holds plain
    /// FieldInfo, so only y-axis entries carry a check state.
    /// </summary>
    private List<FieldInfoWithCheck> _yAxisList = null;
    private CollectionViewSource _yAxisCollectionVS = null;

    private bool _isFieldsListPopup = false;
    private int _checkedFieldCount = 0;

    private List<string> _aggregationList = null;
    /// <summary>
    /// Starts at 0 while _aggregationList is still null, so the index points at no entry until a
    /// list is assigned.
    /// </summary>
    private int _aggregationSelectedIndex = 0;
    
    private CollectionViewSource _categoryCollectionVS = null;

    /// <summary>
    /// Kept as an int rather than the enum, so it starts at the numeric value of BarChartType.Bar.
    /// </summary>
    private int _selectedMultipleSeriesType = (int)BarChartType.Bar;
    #endregion

    #region YSeries...
    /// <summary>
    /// All four series commands start null and exist only once assigned.
    /// </summary>
    ArcGIS.Desktop.Framework.RelayCommand _seriesSelectionChangeCmd = null;
    ArcGIS.Desktop.Framework.RelayCommand _seriesRowEditingCmd = null;
    ArcGIS.Desktop.Framework.RelayCommand _symbolImageClickedCmd = null;
    ArcGIS.Desktop.Framework.RelayCommand _updateNullCategoryLabelCmd = null;
    /// <summary>
    /// List of keywords to extract the sql aggregation function value and
    /// the index for the corresponding function chosen by user.
    /// </summary>
    List<string> _aggregationKeyWords = null;
    /// <summary>
    /// Starts null alongside _aggregationKeyWords.
    /// </summary>
    Dictionary<string, string> _aggregationFunctions = null;
    bool _bMetadataUpdating = false;

    Dictionary<string, string> _cvPairs = null;

    bool _bSeriesInfoListPopulated = false;
    /// <summary>
    /// Starts at -1, which lies outside every valid collection index, so no selection counts as
    /// remembered at first.
    /// </summary>
    int _seriesInfoCollectionLastValidSelectedIndex = -1;
    #endregion

    #region Symbology...
    private string _selectionCountText = null;
    private bool _bMatchLayerSymbology = false;

    private bool _bShowColorPicker = false;

    private CIMColor _selectedColor = null;

    private CIMChartTextProperties _selectedTextSymbol = null;

    private Internal.Mapping.Symbology.ColorRampItem _paletteColorRamp = null;
    private bool _bSeriesColorsFromLayer = false;

    private bool _bMixedColorSwatches = false;
    private bool _bIsColorMatch = false;
    #endregion

    #region MultiSeries Charts...
    private bool _multiSeriesChart_GridChart = false;
    /// <summary>
    /// Starts at 1, meaning one mini chart per row.
    /// </summary>
    private int _miniChartsPerRow = 1;
    private bool _bShowPreviewChart = false;
    private bool _bGridChartReset = false;
    #endregion

    private bool _bIsMultiseriesTypeControlVisible = false;
    /// <summary>
    /// Starts true, unlike most flags in this class, so the symbol column begins visible.
    /// </summary>
    private bool _bIsSymbolColumnVisible = true;
    //This is used for color picker...
    private System.Windows.UIElement _currentColorButton = null;

    /// <summary>
    /// Starts true, so data labels begin switched on.
    /// </summary>
    private bool _bIsDataLabelOn = true;

    private BatchProcessHelper _applyButtonHelper = null;
    /// <summary>
    /// Starts true, so the y-field counts as valid until it is set otherwise.
    /// </summary>
    private bool _bIsYFieldValid = true;

    #region Category Labels
    ArcGIS.Desktop.Framework.RelayCommand _categoryOrderSelectionChangeCmd = null;
    private bool _bSeriesUpdating = false;
    private bool _bCategoryUpdating = false;

    /// <summary>
    /// Starts at SortType.enumSortType_UNKNOWN, so no sort is checked at first.
    /// </summary>
    private SortType _eCheckedSort = SortType.enumSortType_UNKNOWN;
    private bool _bScrollToBottom = false;
    private bool _bPreserveCustomSort = false;
    #endregion

    private bool _isSortEnabled = false;
    /// <summary>
    /// Holds a SortType value as an int and starts at SortType.enumSortType_UNKNOWN, the same value as
    /// _eCheckedSort.
    /// </summary>
    private int _sortSelectedIndex = (int)SortType.enumSortType_UNKNOWN;


    private int _seriesDisplaySelectedIndex = 0;
    
    #region MovingAverageLines
    private bool _bEnableMovingAverage = false;
    private bool _bShowMovingAverage = false;
    private ColorSwatchesHelper _movingAverageLineSwatchesHelper = null;
    ArcGIS.Desktop.Framework.RelayCommand _movingAverageSymbolImageClickedCmd = null;
    private CIMColor _movingAverageSelectedColor = null;
    /// <summary>
    /// Has no initializer, so like the other reference fields it starts null.
    /// </summary>
    private CIMChartLineSymbolProperties _selectedLineSymbol;
    #endregion

    #region Null Category
    private bool _bNullCategorySupported = false;
    private bool _bNullCategoryEnabled = false;
    /// <summary>
    /// Defaults to the SR.NullCategoryTag resource string rather than an empty label.
    /// </summary>
    private string _strNullCategoryLabel = SR.NullCategoryTag;

    private ColorSwatchesHelper _nullCategorySwatchesHelper = null;
    ArcGIS.Desktop.Framework.RelayCommand _symbolImageNullCategoryClickedCmd = null;
    private CIMColor _selectedColorNullCategory = null;
    private bool _bShowColorPickerNullCategory = false;
    
    /// <summary>
    /// Static, so one value is shared by every instance; with no initializer it stays null until
    /// assigned.
    /// </summary>
    private static CIMColor _nullColorDefault;
    private static CIMSymbol _nullSymbolDefault;
    #endregion

    #region TimeBinning
    /// <summary>
    /// Starts null, so there are no time binning properties until an object is assigned.
    /// </summary>
    private CIMChartTimeBinningProperties _timeBinningProperties = null;

    private bool _bUseTimeIntervals = false;
    #endregion

    #region DBMS Engine
    /// <summary>
    /// Starts false, as do the flags below it.
    /// </summary>
    private bool _bDBMSEngineEnabled = false;

    #endregion
    #region SSP
    private bool _bSSPSupported = false;
    private bool _bSSPEnabled = false;
    #endregion
  }
}
