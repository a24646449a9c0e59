/*
 * Backs a WPF user control declared in XAML and adds no logic of its own. Its constructor just
 * calls InitializeComponent to build the markup-defined content.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;

using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal partial class MonotonicityCheckParametersView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Interaction logic for MonotonicityCheckParametersView.xaml
    /// </summary>
    public MonotonicityCheckParametersView()
    {
      InitializeComponent();
    }
  }
}
