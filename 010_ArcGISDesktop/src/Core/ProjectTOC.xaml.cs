using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The project's tree in the contents pane; its data context is the project pane's TOC view model.
  /// </summary>
  internal partial class ProjectTOC : UserControl
  {
    public ProjectTOC()
    {
      InitializeComponent();
    }

    public ProjectPaneVM.ProjectTOCVM ViewModel => DataContext as ProjectPaneVM.ProjectTOCVM;

    /// <summary>
    /// Scrolls the tree sideways by the wheel's delta.
    /// </summary>
    public void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta)
    {
      var scrollViewer = FindScrollViewer(tocTree);
      scrollViewer?.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + wheelDelta);
    }

    private static ScrollViewer FindScrollViewer(System.Windows.DependencyObject element)
    {
      if (element is ScrollViewer sv)
        return sv;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
      {
        var found = FindScrollViewer(VisualTreeHelper.GetChild(element, i));
        if (found != null)
          return found;
      }
      return null;
    }
  }
}
