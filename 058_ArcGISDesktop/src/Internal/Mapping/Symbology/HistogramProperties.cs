using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// What a renderer page's histogram shows: its value range, number of bins, the number format of
  /// its axis, and the stops (class breaks or symbol size ends) drawn on it.
  /// </summary>
  public class HistogramProperties : ViewModelBase
  {
    private double _min;
    private double _max;
    private int _numberOfBins = 100;
    private INumberFormatInterop _numberFormat;
    private ObservableCollection<HistogramStop> _stops = new ObservableCollection<HistogramStop>();

    public double Min
    {
      get => _min;
      set => SetProperty(ref _min, value);
    }

    public double Max
    {
      get => _max;
      set => SetProperty(ref _max, value);
    }

    public int NumberOfBins
    {
      get => _numberOfBins;
      set => SetProperty(ref _numberOfBins, value);
    }

    public INumberFormatInterop NumberFormat
    {
      get => _numberFormat;
      set => SetProperty(ref _numberFormat, value);
    }

    public ObservableCollection<HistogramStop> Stops
    {
      get => _stops;
      set => SetProperty(ref _stops, value);
    }
  }

  /// <summary>
  /// A stop on a histogram; moving it raises <see cref="StopValueChanged"/>.
  /// </summary>
  public class HistogramStop : ViewModelBase
  {
    private double _value;

    public HistogramStop(double value)
    {
      _value = value;
    }

    public event EventHandler StopValueChanged;

    /// <summary>The color of the class the stop ends (null when none is shown).</summary>
    public ArcGIS.Core.CIM.CIMColor Color { get; set; }

    public double Value
    {
      get => _value;
      set
      {
        if (SetProperty(ref _value, value))
          StopValueChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
