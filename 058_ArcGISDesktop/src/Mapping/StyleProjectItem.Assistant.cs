using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class StyleProjectItem
  {
    /// <summary>The project's styles, where the assistant looks for a color ramp by name.</summary>
    internal static IEnumerable<StyleProjectItem> GetColorRampStyles() => Project.Current?.GetItems<StyleProjectItem>().ToList() ?? new List<StyleProjectItem>();

    /// <summary>The style's color ramps.</summary>
    internal Task<StyleItemSearchResults> SearchColorRampsAsync() =>
      QueuedTask.Run(() => new StyleItemSearchResults(StyleHelper.SearchItems(Path, StyleItemType.ColorRamp, "", null)));
  }

  /// <summary>The items a style search found.</summary>
  internal sealed class StyleItemSearchResults
  {
    internal StyleItemSearchResults(IList<StyleItemInternal> items) => Items = items;

    public IList<StyleItemInternal> Items { get; }
  }
}
