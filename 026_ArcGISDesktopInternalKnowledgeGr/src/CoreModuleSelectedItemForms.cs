using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// CoreModule.GetSelectedItem as the investigation view calls it by its parameter names (inTOC,
  /// clickedItem). A call that names them finds no such parameters on CoreModule's own form and so
  /// takes this one; positional calls keep CoreModule's own.
  /// </summary>
  internal static class CoreModuleSelectedItemInTOC
  {
    /// <summary>
    /// The right-clicked or selected project item; inTOC lets the project view in the contents pane
    /// answer too. The right-clicked item answers first, as CoreModule's own always does (the callers
    /// ask for it with clickedItem).
    /// </summary>
    internal static ItemBaseVM GetSelectedItem(this CoreModule module, bool inTOC, bool clickedItem)
      => module.GetSelectedItem(useCurrentRoot: false, useSelectedPane: inTOC);
  }

  /// <summary>
  /// CoreModule.GetSelectedItem as the data loading configuration command calls it by its parameter
  /// names (blockUntillInitializationComplete, waitUntilLoaded); positional calls keep CoreModule's own.
  /// </summary>
  internal static class CoreModuleSelectedItemWhenLoaded
  {
    /// <summary>
    /// The selected project item: the project window's selection is read as it stands here (nothing
    /// is loaded behind it to wait for), as the module's positional calls (false, true) read it.
    /// </summary>
    internal static ItemBaseVM GetSelectedItem(this CoreModule module, bool blockUntillInitializationComplete, bool waitUntilLoaded)
      => module.GetSelectedItem(false, true);
  }
}
