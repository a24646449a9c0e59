/*
 * Hosts the start and stop locations for a circuit trace and exposes three commands and two
 * location values as dependency properties, so a view model can bind to them. When StartLocation
 * or StopLocation changes, the matching callback passes the new value to UpdateLocationDisplay.
 * That method sets the border colour and tooltip for that location's text box. The code-behind
 * only stores the commands for bindings and never invokes them itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Interaction logic for CircuitStartStopUserControl.xaml
  /// </summary>
  public partial class CircuitStartStopUserControl : UserControl
  {
    /// <summary>
    /// No default value is registered, so each command is null until the host binds or sets it.
    /// </summary>
    public static readonly DependencyProperty LoadStartStopLocationsCmdProperty = DependencyProperty.Register(
        nameof(LoadStartStopLocationsCmd),
        typeof(ICommand),
        typeof(CircuitStartStopUserControl)
    );

    public static readonly DependencyProperty SendStartStopLocationsCmdProperty = DependencyProperty.Register(
        nameof(SendStartStopLocationsCmd),
        typeof(ICommand),
        typeof(CircuitStartStopUserControl)
    );

    public static readonly DependencyProperty TraceStartStopLocationsCmdProperty = DependencyProperty.Register(
        nameof(TraceStartStopLocationsCmd),
        typeof(ICommand),
        typeof(CircuitStartStopUserControl)
    );

    /// <summary>
    /// The change callback runs only when the stored value actually changes, so assigning an equal
    /// feature again does not refresh the display.
    /// </summary>
    public static readonly DependencyProperty StartLocationProperty = DependencyProperty.Register(nameof(StartLocation), typeof(ServiceContracts.TracingMapFeature), typeof(CircuitStartStopUserControl), new FrameworkPropertyMetadata(OnStartLocationChanged));

    public static readonly DependencyProperty StopLocationProperty = DependencyProperty.Register(nameof(StopLocation), typeof(ServiceContracts.TracingMapFeature), typeof(CircuitStartStopUserControl), new FrameworkPropertyMetadata(OnStopLocationChanged));

    public CircuitStartStopUserControl()
    {
      InitializeComponent();
    }

    public ICommand LoadStartStopLocationsCmd
    {
      get => (ICommand)GetValue(LoadStartStopLocationsCmdProperty);
      set => SetValue(LoadStartStopLocationsCmdProperty, value);
    }

    public ICommand SendStartStopLocationsCmd
    {
      get => (ICommand)GetValue(SendStartStopLocationsCmdProperty);
      set => SetValue(SendStartStopLocationsCmdProperty, value);
    }

    public ICommand TraceStartStopLocationsCmd
    {
      get => (ICommand)GetValue(TraceStartStopLocationsCmdProperty);
      set => SetValue(TraceStartStopLocationsCmdProperty, value);
    }

    internal ServiceContracts.TracingMapFeature StartLocation
    {
      get => (ServiceContracts.TracingMapFeature)GetValue(StartLocationProperty);
      set => SetValue(StartLocationProperty, value);
    }

    private static void OnStartLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The callback is registered only for this control, so the type check is just a guard before
      // reaching its named border and text box.
      if (d is not CircuitStartStopUserControl control) return;

      UpdateLocationDisplay(e, control.StartLocationBorder, control.StartLocationTextBox);
    }

    internal ServiceContracts.TracingMapFeature StopLocation
    {
      get => (ServiceContracts.TracingMapFeature)GetValue(StopLocationProperty);
      set => SetValue(StopLocationProperty, value);
    }

    private static void OnStopLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not CircuitStartStopUserControl control) return;

      UpdateLocationDisplay(e, control.StopLocationBorder, control.StopLocationTextBox);
    }

    private static void UpdateLocationDisplay(DependencyPropertyChangedEventArgs e, Border border, TextBox textBox)
    {
      // A null new value, as when a location is cleared, returns early and leaves the previous
      // border and tooltip in place.
      if (e.NewValue is not ServiceContracts.TracingMapFeature feature) return;

      // An empty global ID, meaning no feature is set, or a feature in the circuit location
      // category counts as acceptable and clears any warning. A feature with a non-empty ID
      // outside that category gets the red border and warning tooltip.
      if (feature.globalID == Guid.Empty || feature.isCircuitLocationCategory)
      {
        border.BorderBrush = Brushes.Transparent;
        textBox.ToolTip = null;
      }
      else
      {
        // The brush is looked up in application resources. If the key is missing or is not a
        // Brush, the as cast yields null and the border is left with no brush.
        border.BorderBrush = Application.Current.Resources["Esri_Red6"] as Brush;
        textBox.ToolTip = GenericRes.InvalidCircuitLocationWarningMessage;
      }
    }
  }
}
