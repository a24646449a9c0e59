using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>The sign-on status shown in the portal entry of the project location list.</summary>
  internal partial class SignOnStatusViewForLocationComboBox : UserControl
  {
    public SignOnStatusViewForLocationComboBox()
    {
      InitializeComponent();
    }
  }
}
