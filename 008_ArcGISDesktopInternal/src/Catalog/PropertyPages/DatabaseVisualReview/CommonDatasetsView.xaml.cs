/*
 * Provides a WPF user control that exposes a bindable FeatureClassList of DatabaseItemViewModel
 * entries for its XAML to display. The collection is stored in a dependency property so that a
 * parent view can supply it through data binding.
 */
using ArcGIS.Desktop.Internal.Core;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

#nullable enable

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
  /// <summary>
  /// Interaction logic for CommonDatasetsView.xaml
  /// </summary>
  internal partial class CommonDatasetsView : UserControl
  {
    /// <summary>
    /// Identifies the <see cref="FeatureClassList"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FeatureClassListProperty =
    DependencyProperty.Register("FeatureClassList",
                                typeof(ObservableCollection<DatabaseItemViewModel>),
                                typeof(CommonDatasetsView),
                                new PropertyMetadata(null));

    /// <summary>
    /// This is a CLR wrapper over the dependency property and defaults to null until a binding or
    /// caller sets it.
    /// </summary>
    public ObservableCollection<DatabaseItemViewModel> FeatureClassList
    {
      get => (ObservableCollection<DatabaseItemViewModel>)GetValue(FeatureClassListProperty);
      set => SetValue(FeatureClassListProperty, value);
    }

    public CommonDatasetsView()
    {
      InitializeComponent();
    }
  }
}
