using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  /// <summary>The BIM cloud connection dialog (shown by the dialog manager for its view model).</summary>
  internal partial class BimManagementDialogView : Window
  {
    public BimManagementDialogView()
    {
      InitializeComponent();
    }
  }
}
