using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Controls
{
  /// <summary>
  /// <see cref="UserControl"/> responsible for presenting a multi-fields picker.
  /// </summary>
  internal partial class MultiFieldsPickerView : UserControl
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public MultiFieldsPickerView()
    {
      // Loads the XAML-defined content; named elements are available only after this call.
      InitializeComponent();
    }

    #endregion
  }
}
