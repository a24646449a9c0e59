/*
 * WPF user control whose code-behind only loads its XAML through InitializeComponent.
 */
#nullable disable
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal partial class RunDataCheckView : UserControl
  {
    public RunDataCheckView() => this.InitializeComponent();
  }
}
