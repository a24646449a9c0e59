/*
 * View-model types for the bar chart. BasicBarChartInfo describes one bar by size, label and fill,
 * and BasicBarChartViewModel holds the bar collection, the two axis labels and a computed axis
 * width. The view model's properties are read-only and change through its Set methods, each of
 * which raises the matching property-change notification so bound views refresh.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Each setter goes through SetProperty, which raises the property-change notification for a
  /// bound view.
  /// </summary>
  public class BasicBarChartInfo : ViewModelBase
  {
    private double _width;
    private double _height;
    private Color _fillColor;
    private Brush _fillBrush;
    private string _label = string.Empty;

    /// <summary>
    /// Default constructor
    /// </summary>
    public BasicBarChartInfo()
      : base()
    {
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~BasicBarChartInfo()
    {
    }

    public double Width
    {
      get
      {
        return _width;
      }
      set
      {
        SetProperty(ref _width, value, () => Width);
      }
    }

    public double Height
    {
      get
      {
        return _height;
      }
      set
      {
        SetProperty(ref _height, value, () => Height);
      }
    }

    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        SetProperty(ref _label, value, () => Label);
      }
    }

    public Color FillColor
    {
      get
      {
        return _fillColor;
      }
      set
      {
        // The brush is rebuilt only when SetProperty reports a change. FillBrush is announced by
        // hand because it has no setter of its own. Until FillColor is first changed, FillBrush
        // stays null.
        if (SetProperty(ref _fillColor, value, () => FillColor))
        {
          _fillBrush = new SolidColorBrush(FillColor);
          NotifyPropertyChanged(nameof(FillBrush));
        }
      }
    }

    public Brush FillBrush
    {
      get
      {
        return _fillBrush;
      }
    }
  }

  public class BasicBarChartViewModel : ViewModelBase
  {
    private ObservableCollection<BasicBarChartInfo> _infos;
    private double _axisWidth;
    private string _leftLabel = string.Empty;
    private string _rightLabel = string.Empty;

    /// <summary>
    /// Default constructor
    /// </summary>
    public BasicBarChartViewModel()
      : base()
    {
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~BasicBarChartViewModel()
    {
    }

    public ObservableCollection<BasicBarChartInfo> Infos
    {
      get
      {
        return _infos;
      }
    }

    public double AxisWidth
    {
      get
      {
        return _axisWidth;
      }
    }

    public string LeftLabel
    {
      get
      {
        return _leftLabel;
      }
    }

    public string RightLabel
    {
      get
      {
        return _rightLabel;
      }
    }

    /// <summary>
    /// AxisWidth is the sum of the bar widths plus 60 for the labels. For example, widths 20, 30
    /// and 50 give 160. A null collection sets AxisWidth to 0.
    /// </summary>
    public void SetInfos(ObservableCollection<BasicBarChartInfo> infos)
    {
      _infos = infos;
      // Reset before summing so that a second call does not add onto the previous total.
      _axisWidth = 0;
      if (_infos == null)
      {
        NotifyPropertyChanged(nameof(AxisWidth));
        NotifyPropertyChanged(nameof(Infos));
        return;
      }

      // An empty collection still yields 60, because the label space is added after the loop. Only
      // null gives 0.
      foreach (BasicBarChartInfo info in _infos)
      {
        _axisWidth += info.Width;
      }

      // Add space for the left and right labels
      _axisWidth += 60;

      // AxisWidth is announced before Infos, so it is already current when bindings refresh the
      // collection.
      NotifyPropertyChanged(nameof(AxisWidth));
      NotifyPropertyChanged(nameof(Infos));
    }

    /// <summary>
    /// Stores null as given. The chart passes null if its LeftLabel dependency property is set to
    /// null.
    /// </summary>
    public void SetLeftLabel(string leftLabel)
    {
      _leftLabel = leftLabel;
      NotifyPropertyChanged(nameof(LeftLabel));
    }

    public void SetRightLabel(string rightLabel)
    {
      _rightLabel = rightLabel;
      NotifyPropertyChanged(nameof(RightLabel));
    }
  }
}
