using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// One row of a profile chart's series grid: the chosen value (and, for surface profiles, the
  /// slice and standard time values) with the pages of choices that the grid offers, its label and
  /// its symbol. The data pages listen to PropertyChanged and redraw the chart by the property name.
  /// </summary>
  internal class Series : ViewModelBase
  {
    private string _value;
    private string _value1;
    private string _value2;
    private string _label;
    private CIMSymbolReference _symbol;
    private double _width = 1;
    private bool _isSelected;
    private ChartDimensionalProfilePlotType _plotType;
    private ObservableCollection<string> _valueList;
    private ObservableCollection<string> _valueList1;
    private ObservableCollection<string> _valueList2;
    private ObservableCollection<ObservableCollection<Series>> _seriesCollection;

    public string Value
    {
      get => _value;
      set => SetProperty(ref _value, value, () => Value);
    }

    public string Value1
    {
      get => _value1;
      set => SetProperty(ref _value1, value, () => Value1);
    }

    public string Value2
    {
      get => _value2;
      set => SetProperty(ref _value2, value, () => Value2);
    }

    public string Label
    {
      get => _label;
      set => SetProperty(ref _label, value, () => Label);
    }

    public CIMSymbolReference Symbol
    {
      get => _symbol;
      set => SetProperty(ref _symbol, value, () => Symbol);
    }

    public double Width
    {
      get => _width;
      set => SetProperty(ref _width, value, () => Width);
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    public ChartDimensionalProfilePlotType PlotType
    {
      get => _plotType;
      set => SetProperty(ref _plotType, value, () => PlotType);
    }

    /// <summary>The page of values listed for Value; null where the series offers none.</summary>
    public ObservableCollection<string> ValueList
    {
      get => _valueList;
      set => SetProperty(ref _valueList, value, () => ValueList);
    }

    public ObservableCollection<string> ValueList1
    {
      get => _valueList1;
      set => SetProperty(ref _valueList1, value, () => ValueList1);
    }

    public ObservableCollection<string> ValueList2
    {
      get => _valueList2;
      set => SetProperty(ref _valueList2, value, () => ValueList2);
    }

    /// <summary>How far ValueList (and ValueList1, ValueList2) has been paged into the source values.</summary>
    public int ValueIndex { get; set; }

    public int ValueIndex1 { get; set; }

    public int ValueIndex2 { get; set; }

    /// <summary>The grids that hold this series.</summary>
    public ObservableCollection<ObservableCollection<Series>> SeriesCollection
    {
      get => _seriesCollection;
      set => SetProperty(ref _seriesCollection, value, () => SeriesCollection);
    }
  }
}
