using QuaneniaSoftware.Windows.Controls.Docking;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for SecurityOptionsView.xaml
  /// </summary>
  internal partial class SecurityOptionsView : UserControl
  {
    public SecurityOptionsView()
    {
      InitializeComponent();
      // The hyperlink control is created when the view is constructed.
      LoadHyperlinkControl();
    }

    /// <summary>
    /// Create and loads the UI control for setting trusted hyperlink locations 
    /// </summary>
    public void LoadHyperlinkControl()
    {
      // Builds a new control each time it is called and replaces the existing content.
      this._tableHyperlinkSettings.Content = SecurityOptionsViewModel.HyperlinkAccess.CreateHyperlinkControl();
    }
  }
}
