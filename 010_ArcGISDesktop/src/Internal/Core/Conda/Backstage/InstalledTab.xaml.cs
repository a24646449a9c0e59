/*
 * Code-behind for the installed-packages control: it builds its XAML content, uses a white
 * background only when a designer hosts it, and passes hyperlink clicks on.
 */
using ArcGIS.Desktop.Core.Conda;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Core.Conda.Backstage
{
  /// <summary>
  /// Interaction logic for InstalledTab.xaml
  /// </summary>
  public partial class InstalledTab : UserControl
  {
    public InstalledTab()
    {
      InitializeComponent();
      if (DesignerProperties.GetIsInDesignMode((DependencyObject)this))
      {
        //a white background in the designer
        this.Background = Brushes.White;
      }
    }

    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      // This delegates to the same shared handler the add and update tabs use, so all three react
      // to links alike.
      ArcGIS.Desktop.Core.Conda.Backstage.Controls.SharedControls.Hyperlink_Click(sender, e);
    }
  }
}
