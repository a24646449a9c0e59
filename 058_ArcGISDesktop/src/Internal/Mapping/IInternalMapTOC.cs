using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// internal interface for Map TOC mgmt
  /// </summary>
  public interface IInternalMapTOC
  {
    /// <summary>
    /// gets and sets internal IMultiSelectTreeViewModel property on a Map - used by the ClipboardManager - see CopyToClipboard(nodes)
    /// </summary>
    IMultiSelectTreeViewModel TOC { get; set; }
  }
}
