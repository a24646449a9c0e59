using System.Windows.Controls;

namespace ArcGIS.Desktop.Core.Controls
{
  /// <summary>The sign-on status of the start page (its data context is the sign-on status view model).</summary>
  internal partial class SignOnStatusViewForStartPage : UserControl
  {
    public SignOnStatusViewForStartPage()
    {
      InitializeComponent();
    }
  }
}
