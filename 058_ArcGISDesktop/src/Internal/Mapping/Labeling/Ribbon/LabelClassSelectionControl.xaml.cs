/*
 * Ribbon user control for choosing a label class. Its markup is loaded in the constructor, and its
 * data comes from a view model that the hosting combo box assigns to the ViewModel dependency
 * property when it first updates.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// Control for selecting a label class
  /// </summary>
  public partial class LabelClassSelectionControl : UserControl
  {
    public LabelClassSelectionControl()
    {
      InitializeComponent();
    }

    private void Dispose()
    {

    }

    public static readonly DependencyProperty ViewModelProperty =
      DependencyProperty.Register("ViewModel", typeof(LabelClassSelectionViewModel), typeof(LabelClassSelectionControl));
    public LabelClassSelectionViewModel ViewModel
    {
      get { return GetValue(ViewModelProperty) as LabelClassSelectionViewModel; }
      set { SetValue(ViewModelProperty, value); }
    }
  }
}
