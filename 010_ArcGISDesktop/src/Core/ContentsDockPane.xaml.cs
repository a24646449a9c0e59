/*
 * Code-behind for a WPF user control that loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  internal partial class ContentsDockPane : UserControl
  {
    public ContentsDockPane()
    {
      this.InitializeComponent();
    }
  }
}
