using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class StyleUtil
  {
    /// <summary>Whether the current project references the style (by its key or path); false without the style service.</summary>
    internal static bool IsStyleReferenced(string styleName) => MappingModule.Current?.StyleService?.IsStyleReferenced(styleName) ?? false;

    /// <summary>The styles that come with the program (read on the worker thread); null without the style service.</summary>
    internal static Task<IStyleInterop[]> GetCoreStyles() => QueuedTask.Run(() => MappingModule.Current?.StyleService?.GetCoreStyles());

    /// <summary>The program's styles by their group name (read on the worker thread); null without the style service.</summary>
    internal static async Task<Dictionary<string, List<IStyleInterop>>> GetGroupedCoreStyles()
    {
      var styles = await GetCoreStyles();
      return styles?.GroupBy(style => style.GetGroupName() ?? "").ToDictionary(group => group.Key, group => group.ToList());
    }

    /// <summary>Adds the style to the current project's references or removes it.</summary>
    internal static void SetStyleReferenced(string styleName, bool referenced)
    {
      if (Project.Current != null)
        MappingModule.Current?.StyleService?.SetStyleReferenced(Project.Current.GetID(), styleName, referenced);
    }

    /// <summary>
    /// <see cref="SetStyleReferenced"/> on the worker thread; with <paramref name="clearGallery"/> the style gallery is
    /// emptied so that it is read again with the changed references.
    /// </summary>
    internal static Task SetStyleReferencedAsync(string styleName, bool referenced, bool clearGallery = true) => QueuedTask.Run(() =>
    {
      SetStyleReferenced(styleName, referenced);
      if (clearGallery)
        MappingModule.Current?.StyleService?.ClearStyleGallery();
    });
  }
}
