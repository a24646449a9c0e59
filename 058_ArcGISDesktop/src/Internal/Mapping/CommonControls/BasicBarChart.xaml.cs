/*
 * Code-behind for a bar chart control that forwards three dependency properties into a private
 * view model. The constructor builds the view model and exposes it through the ControlDataContext
 * dependency property. When Properties, LeftLabel or RightLabel changes, a static callback finds
 * the owning chart and passes the new value to SetInfos, SetLeftLabel or SetRightLabel on that
 * view model.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Interaction logic for BasicBarChart.xaml
  /// </summary>
  public partial class BasicBarChart : UserControl
  {
    /// <summary>
    /// Created once per control and never replaced. Every change callback writes into this
    /// instance, which is also the object stored in ControlDataContext.
    /// </summary>
    private BasicBarChartViewModel _basicBarCharViewModel;

    public BasicBarChart()
    {
      // Created before InitializeComponent so that values set in markup during initialization
      // reach a non-null view model. If the order were swapped, the callbacks' null checks would
      // silently drop those values.
      _basicBarCharViewModel = new BasicBarChartViewModel();

      InitializeComponent();

      ControlDataContext = this._basicBarCharViewModel;
    }

    /// <summary>
    /// Holds the view model as a dependency property so it can serve as a binding source. No
    /// callback is registered, so assigning another object here does not redirect the callbacks,
    /// which always use the private field.
    /// </summary>
    internal BasicBarChartViewModel ControlDataContext
    {
      get
      {
        return (BasicBarChartViewModel)GetValue(ControlDataContextProperty);
      }
      set
      {
        SetValue(ControlDataContextProperty, value);
      }
    }

    public static readonly DependencyProperty ControlDataContextProperty =
      DependencyProperty.Register(nameof(ControlDataContext),
                                  typeof(BasicBarChartViewModel),
                                  typeof(BasicBarChart));

    /// <summary>
    /// The callback runs only when the collection reference changes. Adding bars or editing widths
    /// inside the same collection leaves AxisWidth as it was, so assign a new collection to
    /// recompute it. Setting null gives AxisWidth 0.
    /// </summary>
    internal ObservableCollection<BasicBarChartInfo> Properties
    {
      get
      {
        return (ObservableCollection<BasicBarChartInfo>)GetValue(PropertiesProperty);
      }
      set
      {
        SetValue(PropertiesProperty, value);
      }
    }

    public static readonly DependencyProperty PropertiesProperty =
      DependencyProperty.Register(nameof(Properties),
                                  typeof(ObservableCollection<BasicBarChartInfo>),
                                  typeof(BasicBarChart),
                                  new FrameworkPropertyMetadata(null, OnPropertiesChanged));

    private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      BasicBarChart chart = d as BasicBarChart;
      if (chart != null)
      {
        if (chart._basicBarCharViewModel != null)
        {
          chart._basicBarCharViewModel.SetInfos(e.NewValue as ObservableCollection<BasicBarChartInfo>);
        }
      }
    }

    internal string LeftLabel
    {
      get
      {
        return (string)GetValue(LeftLabelProperty);
      }
      set
      {
        SetValue(LeftLabelProperty, value);
      }
    }

    /// <summary>
    /// The default matches the view model's initial empty label, so the callback first fires when a
    /// non-empty value or null is set.
    /// </summary>
    public static readonly DependencyProperty LeftLabelProperty =
      DependencyProperty.Register(nameof(LeftLabel),
                                  typeof(string),
                                  typeof(BasicBarChart),
                                  new FrameworkPropertyMetadata(string.Empty, OnLeftLabelChanged));

    private static void OnLeftLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      BasicBarChart chart = d as BasicBarChart;
      if (chart != null)
      {
        if (chart._basicBarCharViewModel != null)
        {
          chart._basicBarCharViewModel.SetLeftLabel(e.NewValue as string);
        }
      }
    }

    internal string RightLabel
    {
      get
      {
        return (string)GetValue(RightLabelProperty);
      }
      set
      {
        SetValue(RightLabelProperty, value);
      }
    }

    public static readonly DependencyProperty RightLabelProperty =
      DependencyProperty.Register(nameof(RightLabel),
                                  typeof(string),
                                  typeof(BasicBarChart),
                                  new FrameworkPropertyMetadata(string.Empty, OnRightLabelChanged));

    private static void OnRightLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      BasicBarChart chart = d as BasicBarChart;
      if (chart != null)
      {
        if (chart._basicBarCharViewModel != null)
        {
          chart._basicBarCharViewModel.SetRightLabel(e.NewValue as string);
        }
      }
    }

  }
}
