/*
 * Window class whose OnClose handler closes the window for any routed event it receives.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal partial class TraceMessageBoxView : System.Windows.Window
  {
    public TraceMessageBoxView()
    {
      InitializeComponent();
    }

    private void OnClose(object sender, System.Windows.RoutedEventArgs e)
    {
      Close();
    }
  }
}
