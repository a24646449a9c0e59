/*
 * Code-behind for a MetroWindow whose only work is loading the layout defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.ConfirmTransformation
{
  /// <summary>
  /// Interaction logic for ConfirmTransformationView.xaml
  /// </summary>
  public partial class ConfirmTransformationView : MetroWindow
  {
    public ConfirmTransformationView()
    {
      // Builds the window from its markup; elements named in the XAML stay null until this call.
      InitializeComponent();
    }


  }
}
