using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>A contents item that can be dragged: the model it carries.</summary>
  public interface ITOCDragSource
  {
    object DraggedModel { get; }
  }

  /// <summary>What a drag out of the contents carries: the dragged item view models.</summary>
  public class TOCDragPayload
  {
    public TOCDragPayload(IEnumerable<TOCItemViewModel> viewModels)
    {
      ViewModels = viewModels?.ToList() ?? new List<TOCItemViewModel>();
    }

    public List<TOCItemViewModel> ViewModels { get; }

    /// <summary>The URIs of the dragged map members.</summary>
    public IEnumerable<string> MapMemberURIs => ViewModels.OfType<ITOCDragSource>().Select(vm => vm.DraggedModel).OfType<MapMember>().Select(m => m.URI);
  }
}
