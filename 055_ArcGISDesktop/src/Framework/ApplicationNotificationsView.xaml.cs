using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Interaction logic for ApplicationNotificationsView.xaml
  /// </summary>
  internal partial class ApplicationNotificationsView : UserControl
  {
    public ApplicationNotificationsView()
    {
      // Loads the markup layout; named child elements stay null until this runs.
      InitializeComponent();
    }
  }
}
