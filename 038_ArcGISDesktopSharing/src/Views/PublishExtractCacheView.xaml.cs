/*
 * Code-behind for the publish extract cache view, which does nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for PublishExtractCacheView.xaml
  /// </summary>
  internal partial class PublishExtractCacheView : System.Windows.Controls.UserControl
  {
    public PublishExtractCacheView()
    {
      InitializeComponent();
    }
  }
}
