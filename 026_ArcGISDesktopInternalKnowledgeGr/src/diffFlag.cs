using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How two provenance records of the selected instances differ, as the provenance page's comparison
  /// grid gives it: None for a matching pair, with a bit for each field that still differs. None is 1,
  /// not 0: the aggregation helper takes 0 for a row that found no match, and every flagged value
  /// stays odd, so none equals the page's even ignore sentinel.
  /// </summary>
  [Flags]
  internal enum diffFlag
  {
    None = 1,
    Property = 2,
    Editor = 4,
    Creator = 8,
    EditDate = 16,
    CreationDate = 32,
    Comment = 64
  }
}
