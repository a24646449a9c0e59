/*
 * WPF user control whose constructor just loads the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// Interaction logic for S57SetScaleBandControl.xaml
  /// </summary>
  public partial class S57SetScaleBandControl : UserControl
  {
    public S57SetScaleBandControl()
    {
      // Named XAML elements stay null until this call builds them.
      InitializeComponent();
    }
  }
}
