/*
 * Lets the contents pane read and set a category's expanded state, and names its view orders and
 * text search modes.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  internal interface ITOCExpanderCallback
  {
    bool GetIsExpanded(string category);

    Task ExpandAsync(string category, bool value);
  }

  internal enum LayoutViewType
  {
    DrawingOrder = 0,
    TypeOrder = 1,
    MapFrameOrder = 2,
    MapSeries = 3,
  }

  internal enum SearchType
  {
    Contains = 0,
    StartsWith = 1,
    EndsWith = 2,
  }
}
