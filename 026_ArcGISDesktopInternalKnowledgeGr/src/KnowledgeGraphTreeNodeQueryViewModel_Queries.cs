/*
 * Provides the Queries folder node of the knowledge graph table of contents. It shows whenever the
 * table of contents is not blocked, regardless of the selected view type. Its count and type-name
 * overrides request nothing.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class KnowledgeGraphTreeNodeQueryViewModel_Queries : KnowledgeGraphTreeNodeQueryViewModel
  {
    public KnowledgeGraphTreeNodeQueryViewModel_Queries(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeGraphViewModel parent, bool lazyLoadChildren = true) : base(tocVM, root, parent, lazyLoadChildren)
    {
      this.Dataset = KnowledgeGraphItemType.QueriesFolder;
      this.DisplayName = Resources.Queries;
      this.IsExpanded = true;
      this.IsVisible = !this.ParentTocVM.TocBlocked;
      this.Count = 0;
    }
    /// <summary>
    /// IsBroken mirrors the blocked state; the view type plays no part here.
    /// </summary>
    internal override void UpdateVisibilityAndIsBlocked()
    {
      this.IsVisible = !this.ParentTocVM.TocBlocked;
      this.IsBroken = this.ParentTocVM.TocBlocked;
    }
    internal override void TocVM_TocChanged(object sender, System.EventArgs e)
    {
      this.UpdateVisibilityAndIsBlocked();
    }
    protected override ContextMenu GetContextMenu()
    {
      // Builds a new context menu on every call.
      return FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTocFolderMenuID);
    }
    protected override void FireGetAllQuery(bool syncToc = false)
    {
      // nothing to do here.
    }
    /// <summary>
    /// No counts are kept for this folder, so the types argument is ignored.
    /// </summary>
    protected override void FireGetTypesCountQuery(HashSet<string> types)
    {
    }
    protected override Task<object[]> GetAllTypeNamesAsync()
    {
      return null;
    }
  }
}
