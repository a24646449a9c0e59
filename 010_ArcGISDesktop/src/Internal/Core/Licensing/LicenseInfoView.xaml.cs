/*
 * Window code-behind whose constructor only loads its XAML-declared layout.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  public partial class LicenseInfoView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    public LicenseInfoView()
    {
      // Named XAML elements are null until this runs.
      InitializeComponent();
    }
  }
}
