using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// The measure tools' results panel over a map view (its data context is the view's
  /// MeasureResultsViewModel). The tool adds it hidden; it shows with the first measurement.
  /// </summary>
  internal partial class MeasureResultsView : UserControl
  {
    public MeasureResultsView()
    {
      InitializeComponent();
      DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.OldValue is INotifyPropertyChanged oldResults)
        oldResults.PropertyChanged -= OnResultsChanged;
      if (e.NewValue is INotifyPropertyChanged newResults)
        newResults.PropertyChanged += OnResultsChanged;
    }

    private void OnResultsChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is MeasureResultsViewModel results && (results.Length != 0 || results.Area != 0))
        Dispatcher.BeginInvoke(() => Visibility = Visibility.Visible);
    }
  }
}
