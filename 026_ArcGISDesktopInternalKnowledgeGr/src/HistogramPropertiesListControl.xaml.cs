/*
 * WPF user control that exposes a histogram properties list and its display options as dependency
 * properties. The constructor makes the control itself the DataContext of topLevelControl, so
 * bindings in its XAML read these properties directly. Defaults apply until a caller sets a value:
 * a cyan selection brush, a right column width of 0, labels away from the bars, bars following
 * labels, and values placed outside bottom.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for HistogramPropertiesListControl.xaml
  /// </summary>
  public partial class HistogramPropertiesListControl : System.Windows.Controls.UserControl
  {
    public HistogramPropertiesListControl() {
      InitializeComponent();
      // Without this, bindings inside topLevelControl would resolve against an inherited data
      // context instead of this control's properties.
      topLevelControl.DataContext = this;
    }

    /// <summary>
    /// Defaults to null, so the control shows no histogram list until one is assigned.
    /// </summary>
    public static readonly DependencyProperty HistogramPropertiesListProperty =
      DependencyProperty.Register("HistogramPropertiesList", typeof(HistogramPropertiesList), typeof(HistogramPropertiesListControl), new PropertyMetadata(null));

    public HistogramPropertiesList HistogramPropertiesList {
      get { return (HistogramPropertiesList)GetValue(HistogramPropertiesListProperty); }
      set { SetValue(HistogramPropertiesListProperty, value); }
    }

    /// <summary>
    /// Cyan is the selection brush used when none is set.
    /// </summary>
    public static readonly DependencyProperty SelectionBrushProperty =
      DependencyProperty.Register("SelectionBrush", typeof(Brush), typeof(HistogramPropertiesListControl), new PropertyMetadata(System.Windows.Media.Brushes.Cyan));

    public Brush SelectionBrush {
      get { return (Brush)GetValue(SelectionBrushProperty); }
      set { SetValue(SelectionBrushProperty, value); }
    }

    /// <summary>
    /// The right column starts at width 0.0 until a caller sets a wider value.
    /// </summary>
    public static readonly DependencyProperty RightColumnWidthProperty =
      DependencyProperty.Register("RightColumnWidth", typeof(double), typeof(HistogramPropertiesListControl), new PropertyMetadata(0.0));

    public double RightColumnWidth {
      get { return (double)GetValue(RightColumnWidthProperty); }
      set { SetValue(RightColumnWidthProperty, value); }
    }

    public static readonly DependencyProperty LabelsNearBarsProperty =
      DependencyProperty.Register("LabelsNearBars", typeof(bool), typeof(HistogramPropertiesListControl), new PropertyMetadata(false));

    public bool LabelsNearBars {
      get { return (bool)GetValue(LabelsNearBarsProperty); }
      set { SetValue(LabelsNearBarsProperty, value); }
    }

    /// <summary>
    /// Defaults to true, unlike LabelsNearBars, which defaults to false.
    /// </summary>
    public static readonly DependencyProperty BarsFollowLabelsProperty =
      DependencyProperty.Register("BarsFollowLabels", typeof(bool), typeof(HistogramPropertiesListControl), new PropertyMetadata(true));

    public bool BarsFollowLabels {
      get { return (bool)GetValue(BarsFollowLabelsProperty); }
      set { SetValue(BarsFollowLabelsProperty, value); }
    }

    /// <summary>
    /// Values are placed at OutsideBottom unless another position is set.
    /// </summary>
    public static readonly DependencyProperty HistogramValuesPositionProperty =
      DependencyProperty.Register("HistogramValuesPosition", typeof(HistogramValuePositions), typeof(HistogramPropertiesListControl), 
        new PropertyMetadata(HistogramValuePositions.OutsideBottom));

    public HistogramValuePositions HistogramValuesPosition {
      get { return (HistogramValuePositions)GetValue(HistogramValuesPositionProperty); }
      set { SetValue(HistogramValuesPositionProperty, value); }
    }
  }
}
