/*
 * Code-behind for a MetroWindow subclass whose constructor only builds the window from its XAML
 * markup.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for ProxyCredentialsView.xaml
  /// </summary>
  internal partial class ProxyCredentialsView : MetroWindow
  {

    public ProxyCredentialsView()
    {
      // Loads the XAML layout; named controls are null until this call runs.
      InitializeComponent();

    }
  }
}
