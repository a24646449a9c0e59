using System.Windows.Media.Imaging;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// One row of a profile chart's locations list: a sketched location (point, line or polygon), its
  /// overlay graphic on the map (ID, MapSymbol, MapSize) and its look in the chart (Symbol, Size, Label).
  /// The data pages write it to the chart as a CIMChartLocationDefinition and build it back from one;
  /// they act on its property changes by name.
  /// </summary>
  internal class Location : PropertyChangedBase
  {
    private int _id;
    private bool _isEnabled;
    private bool _isSelected;
    private Geometry.Geometry _geometry;
    private CIMSymbolReference _symbol;
    private CIMSymbolReference _mapSymbol;
    private string _label;
    private string _originalLabel;
    private bool _sizeEnabled;
    private double _size;
    private double _mapSize;
    private double _maximum;
    private BitmapSource _symbolImage;

    /// <summary>The id of the location's overlay graphic on the map.</summary>
    public int ID { get => _id; set => SetProperty(ref _id, value); }

    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

    public Geometry.Geometry Geometry { get => _geometry; set => SetProperty(ref _geometry, value); }

    /// <summary>The symbol the location's series is drawn with in the chart.</summary>
    public CIMSymbolReference Symbol { get => _symbol; set => SetProperty(ref _symbol, value); }

    /// <summary>The symbol of the location's overlay graphic on the map.</summary>
    public CIMSymbolReference MapSymbol { get => _mapSymbol; set => SetProperty(ref _mapSymbol, value); }

    public string Label { get => _label; set => SetProperty(ref _label, value); }

    /// <summary>The numbered default label the location was given when it was added.</summary>
    public string OriginalLabel { get => _originalLabel; set => SetProperty(ref _originalLabel, value); }

    /// <summary>Whether the chart symbol takes Size; when off, the symbol is written with size 0.</summary>
    public bool SizeEnabled { get => _sizeEnabled; set => SetProperty(ref _sizeEnabled, value); }

    public double Size { get => _size; set => SetProperty(ref _size, value); }

    public double MapSize { get => _mapSize; set => SetProperty(ref _mapSize, value); }

    /// <summary>The largest size the row's size control offers.</summary>
    public double Maximum { get => _maximum; set => SetProperty(ref _maximum, value); }

    public BitmapSource SymbolImage { get => _symbolImage; set => SetProperty(ref _symbolImage, value); }
  }
}
