using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for SaveHistoryView.xaml
  /// </summary>
  internal partial class SaveHistoryView : MetroWindow
  {
    /// <summary>
    /// Only loads the XAML; the data comes from the DataContext.
    /// </summary>
    public SaveHistoryView()
    {
      InitializeComponent();
    }
  }
}
