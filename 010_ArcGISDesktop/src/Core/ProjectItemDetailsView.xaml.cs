using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The details of a project item when no metadata view is at hand; its data context is the item's view model.
  /// </summary>
  internal partial class ProjectItemDetailsView : UserControl
  {
    public ProjectItemDetailsView()
    {
      InitializeComponent();
    }
  }
}
