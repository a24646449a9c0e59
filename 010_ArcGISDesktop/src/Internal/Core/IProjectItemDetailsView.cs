/*
 * Lets a project item supply a WPF element as its details view for a given pane ID.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemDetailsView
  {
    FrameworkElement GetDetailsView(uint paneID);
  }
}
