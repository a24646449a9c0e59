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
  }
}
