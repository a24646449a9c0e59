using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The investigation view's contents and list calls in the form the view makes them, by other
  /// parameter names: only the calls that name those parameters reach these.
  /// </summary>
  internal static class KnowledgeGraphViewCallForms
  {
    /// <summary>Selects the contents' items; notifyVisual raises the selection event the view follows.</summary>
    internal static void MakeSelection(this TOCControlViewModel contents, List<KnowledgeGraphTreeBaseViewModel> items, bool notifyVisual)
      => contents.MakeSelection(items, notifyVisual);

    /// <summary>Refreshes the list for the contents' selected items (null: the current ones).</summary>
    internal static Task RefreshAsync(this KnowledgeGraphListViewModel list, List<KnowledgeGraphTreeBaseViewModel> selectedInTOC)
      => list.RefreshAsync(selectedInTOC);
  }
}
