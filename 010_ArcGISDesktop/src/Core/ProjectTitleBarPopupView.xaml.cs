using System.Windows;

namespace ArcGIS.Desktop.Core
{
  internal partial class ProjectTitleBarPopupView
  {
    /// <summary>
    /// Only loads the XAML layout for the title bar popup.
    /// </summary>
    public ProjectTitleBarPopupView()
    {
      InitializeComponent();
    }

    /// <summary>Copies the project's location, as the popup shows it, to the clipboard.</summary>
    private void CopyLocationButton_Click(object sender, RoutedEventArgs e)
    {
      string location = ProjectLocationTextBlock.Text;
      if (!string.IsNullOrEmpty(location))
        Clipboard.SetText(location);
    }
  }
}
