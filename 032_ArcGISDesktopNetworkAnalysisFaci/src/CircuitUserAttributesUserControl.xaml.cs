/*
 * Shows a circuit's user attributes in an editable grid, bound through the UserAttributes
 * dependency property.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// Interaction logic for CircuitUserAttributesUserControl.xaml
  /// </summary>
  public partial class CircuitUserAttributesUserControl : UserControl
  {
    public static readonly DependencyProperty UserAttributesProperty = DependencyProperty.Register(
        nameof(UserAttributes),
        typeof(IEnumerable),
        typeof(CircuitUserAttributesUserControl)
    );

    public CircuitUserAttributesUserControl()
    {
      InitializeComponent();
    }

    public IEnumerable UserAttributes
    {
      get => (IEnumerable)GetValue(UserAttributesProperty);
      set => SetValue(UserAttributesProperty, value);
    }

    /// <summary>
    /// Each time a grid cell enters edit mode, its new editing element is passed to
    /// NAFacilityUtil.FocusTextBox.
    /// </summary>
    private void Grid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
    {
      NAFacilityUtil.FocusTextBox(e.EditingElement);
    }
  }
}
