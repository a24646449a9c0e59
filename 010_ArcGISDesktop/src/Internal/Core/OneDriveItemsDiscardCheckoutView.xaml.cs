using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The discard-checkout dialog that the dialog manager finds for its view model.
  /// </summary>
  internal partial class OneDriveItemsDiscardCheckoutView : MetroWindow
  {
    public OneDriveItemsDiscardCheckoutView()
    {
      InitializeComponent();
    }
  }
}
