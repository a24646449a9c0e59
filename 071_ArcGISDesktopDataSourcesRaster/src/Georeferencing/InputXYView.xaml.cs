/*
 * A MetroWindow whose constructor only loads the components declared in its XAML, adding no
 * behaviour of its own.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  /// <summary>
  /// Interaction logic for InputXYView.xaml
  /// </summary>
  internal partial class InputXYView : MetroWindow
  {
    public InputXYView()
    {
      InitializeComponent();
    }
  }
}
