using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Licensing.Configuration;

namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
  /// <summary>
  /// The page the licensing configuration shows when the single or concurrent use authorization needs repair.
  /// </summary>
  internal partial class Repair : UserControl
  {
    public Repair(ConfigureViewModel vm)
    {
      InitializeComponent();
      DataContext = vm;
    }
  }
}
