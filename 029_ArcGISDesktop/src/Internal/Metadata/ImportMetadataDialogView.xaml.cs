/*
 * Code-behind for the import metadata dialog, a MetroWindow whose constructor only loads the
 * layout declared in its XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Metadata
{
  using Framework.Controls;

  /// <summary>
  /// Interaction logic for ImportMetadataDialogView.xaml
  /// </summary>
  partial class ImportMetadataDialogView : MetroWindow
  {
    public ImportMetadataDialogView()
    {
      InitializeComponent();
    }
  }
}
