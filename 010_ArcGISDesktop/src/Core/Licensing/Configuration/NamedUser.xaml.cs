using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Licensing.Configuration;

namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
  /// <summary>
  /// The named user page of the licensing configuration: the portal that authorizes the user.
  /// </summary>
  internal partial class NamedUser : UserControl
  {
    public NamedUser(ConfigureViewModel vm)
    {
      InitializeComponent();
      DataContext = vm;
    }
  }
}
