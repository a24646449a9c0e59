namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Which gallery of link charts and maps a gallery view model shows: what it does with the chosen
  /// item (add to it, create a link chart from it as a template, propagate the selection to it) and
  /// where the user opened it from (a link chart, an investigation, a knowledge graph map, the search
  /// and filter pane; ribbon or context menu). No file gives numbers: they follow the order of the names.
  /// </summary>
  internal enum MapGalleryType
  {
    AddFromKGIV,
    AddFromKGIVContextMenu,
    AddFromKGIVRibbon,
    AddFromKGMap,
    AddFromLC,
    CreateLCUsingTemplateFromKGIV,
    CreateLCUsingTemplateFromKGIVContextMenu,
    CreateLCUsingTemplateFromKGMap,
    CreateLCUsingTemplatesFromKGIVRibbon,
    PropagateFromKGIV,
    PropagateFromKGMap,
    PropagateFromLC,
    PropagateFromSAFPContextMenu,
    PropagateFromSAFPRibbon,
  }
}
