using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// Makes the contents item of a layout element by its kind: a map frame, legend, table frame,
  /// profile frame, scale bar or group gets its own item (with its parts or children), any other element the plain
  /// element item.
  /// </summary>
  internal static class ElementItemViewModelFactory
  {
    public static TOCElementViewModel Create(Element element, LayoutViewInternal layoutView, ITreeViewRootNode root, TreeViewItemViewModel parent)
    {
      switch (element)
      {
        case null:
          return null;
        case MapFrame mapFrame:
          return new TOCMapFrameViewModel(layoutView, mapFrame, root, parent);
        case Legend legend:
          return new TOCLegendViewModel(layoutView, legend, root, parent);
        case TableFrame tableFrame:
          return new TOCTableFrameViewModel(layoutView, tableFrame, root, parent);
        case ProfileFrame profileFrame:
          return new TOCProfileFrameViewModel(profileFrame, root, parent);
        case ScaleBar scaleBar:
          return new TOCScaleBarViewModel(scaleBar, root, parent);
        case GroupElement groupElement:
          return new TOCGroupElementViewModel(groupElement, root, parent);
        default:
          return new TOCElementViewModel(element, root, parent);
      }
    }
  }
}
