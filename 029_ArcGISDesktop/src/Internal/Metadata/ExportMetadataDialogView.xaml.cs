/*
 * Code-behind for the export metadata dialog, a MetroWindow whose constructor only loads the
 * layout declared in its XAML.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Metadata
{
  using Framework.Controls;

  /// <summary>
  /// Interaction logic for ExportMetadataDialogView.xaml
  /// </summary>
  partial class ExportMetadataDialogView : MetroWindow
  {
		public ExportMetadataDialogView()
		{
			InitializeComponent();          
		}
  }
}
