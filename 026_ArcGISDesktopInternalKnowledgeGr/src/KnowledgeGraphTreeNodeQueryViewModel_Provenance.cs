/*
 * Provides the Provenance folder node of the knowledge graph table of contents and fills its
 * per-property counts. The node is visible only while the Provenance view type is selected and the
 * table of contents is not blocked. GetAllTypeNamesAsync builds the list of provenance properties
 * to count: it drops the ID properties, moves the source property to the end as a (source,
 * sourceType) tuple, and returns null when no provenance type exists. DoGetAllQuery seeds
 * ItemsCount with zero entries for that list. It then marks a query batch as pending and issues a
 * total-count query plus two grouped-count queries per property through _queryHelper.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class KnowledgeGraphTreeNodeQueryViewModel_Provenance : KnowledgeGraphTreeNodeQueryViewModel
  {
    /// <summary>
    /// Created on the first GetContextMenu call and reused after that.
    /// </summary>
    protected ContextMenu _contextMenu;
    public KnowledgeGraphTreeNodeQueryViewModel_Provenance(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeGraphViewModel parent, bool lazyLoadChildren = true) : base(tocVM, root, parent, lazyLoadChildren)
    {
      this.Dataset = KnowledgeGraphItemType.MetaFolder;
      this.DisplayName = tocVM.ProvenanceTypeName;
      this.IsExpanded = true;
      this.IsVisible = (tocVM.SelectedTocViewType == KnowledgeGraphTOCType.Provenance) && !this.ParentTocVM.TocBlocked;
      this.Count = 0;
    }
    /// <summary>
    /// IsBroken mirrors the blocked state. Visibility needs both the Provenance view type and an
    /// unblocked table of contents, so switching views hides this node.
    /// </summary>
    internal override void UpdateVisibilityAndIsBlocked()
    {
      this.IsVisible = (this.ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.Provenance) && !this.ParentTocVM.TocBlocked;
      this.IsBroken = this.ParentTocVM.TocBlocked;
    }
    public override void ApplySearch(string text)
    {
      base.ApplySearch(text);
      // Recomputed after the base search, so the node's final visibility comes from the view type
      // and block state.
      this.UpdateVisibilityAndIsBlocked();
    }
    public override void ClearSearch()
    {
      base.ClearSearch();
      this.UpdateVisibilityAndIsBlocked();
    }
    internal override void TocVM_TocChanged(object sender, EventArgs e)
    {
      this.UpdateVisibilityAndIsBlocked();
    }
    /// <summary>
    /// Thin async void override around FireGetAllQueryAsync, so DoGetAllQuery can await the same
    /// query sequence.
    /// </summary>
    protected override async void FireGetAllQuery(bool syncToc = false)
    {
      await this.FireGetAllQueryAsync(syncToc);
    }
    private async Task FireGetAllQueryAsync(bool syncToc)
    {
      // Issues one total-count query, then two queries for each property: grouped counts and a
      // null-value check.
      this._queryHelper.GetProvenanceNodeCount(syncToc);
      var types = await this.GetAllTypeNamesAsync();
      // types is null when the graph has no provenance type name; in that case only the total
      // count is requested.
      if (types != null && types.Any())
      {
        foreach (var t in types)
        {
          this._queryHelper.GetProvenanceGroupedByPropertyWithCount(t, syncToc);
          this._queryHelper.GetProvenanceGroupedByPropertyWithCount_CheckForNull(t, syncToc);
        }
      }
    }
    /// <summary>
    /// Unlike DoGetAllQuery, this neither cancels running queries nor sets the batch-pending flag.
    /// It ignores the types argument and recounts every provenance property.
    /// </summary>
    protected override async void FireGetTypesCountQuery(HashSet<string> types)
    {
      this._queryHelper.GetProvenanceNodeCount(false);
      // ItemsCount is cleared under the lock before the await, so no entry from the previous
      // counts remains while the names load.
      lock (_ItemsCount_LOCK)
      {
        this.ItemsCount.Clear();
      }
      var typeNames = await this.GetAllTypeNamesAsync();
      lock (_ItemsCount_LOCK)
      {
        if (typeNames != null)
        {
          foreach (var t in typeNames)
          {
            // Plain names are keyed by themselves with a null tag. The source tuple is keyed by
            // its first element and keeps the whole tuple as the tag, so ("src","srcType") yields
            // key "src".
            if (t is string t_str)
            {
              this.ItemsCount[t_str] = new CountInfo(0, true, null);
            }
            else if (t is (string t_key, string))
            {
              this.ItemsCount[t_key] = new CountInfo(0, true, t);
            }
          }
        }
      }
      if (typeNames != null)
      {
        foreach (var type in typeNames)
        {
          this._queryHelper.GetProvenanceGroupedByPropertyWithCount(type, false);
          this._queryHelper.GetProvenanceGroupedByPropertyWithCount_CheckForNull(type, false);
        }
      }
    }
    /// <summary>
    /// Example: properties [instanceId, Name, src, Date] with source "src" become ["Name", "Date",
    /// ("src", sourceType)]. "src" is removed by index and instanceId is filtered out by the
    /// exclude list.
    /// </summary>
    protected override async Task<object[]> GetAllTypeNamesAsync()
    {
      var ProvenanceTypeName = await DataModelHelper.GetProvenanceTypeNameAsync(_tocVM.KnowledgeGraphViewVM.DataConnection);
      if (string.IsNullOrEmpty(ProvenanceTypeName))
        return null; // empty provenance
      var temp = await DataModelHelper.GetProvenancePropertiesNameAndTypeAsync(_tocVM.KnowledgeGraphViewVM.DataConnection);
      var instanceID_name = await DataModelHelper.GetProvenancePropertyNameAsync(_tocVM.KnowledgeGraphViewVM.DataConnection, ProvenancePropertyNameEnum.InstanceId);
      var objectID_name = await DataModelHelper.GetProvenancePropertyNameAsync(_tocVM.KnowledgeGraphViewVM.DataConnection, ProvenancePropertyNameEnum.ObjectID);
      var globalID_name = await DataModelHelper.GetProvenancePropertyNameAsync(_tocVM.KnowledgeGraphViewVM.DataConnection, ProvenancePropertyNameEnum.GlobalID);
      var source_name = await DataModelHelper.GetProvenancePropertyNameAsync(_tocVM.KnowledgeGraphViewVM.DataConnection, ProvenancePropertyNameEnum.Source);
      var sourceType_name = await DataModelHelper.GetProvenancePropertyNameAsync(_tocVM.KnowledgeGraphViewVM.DataConnection, ProvenancePropertyNameEnum.SourceType);
      var excludeList = new List<string> { instanceID_name, objectID_name, globalID_name };
      // Only the first property whose name equals the source name is removed.
      var sourceIndex = temp.FindIndex(p => string.Equals(p.Name, source_name));
      if (sourceIndex != -1)
        temp.RemoveAt(sourceIndex);
      var result = temp.Select(x => (object)x.Name).Where(p => !excludeList.Contains(p as string)).ToList();
      // The source entry is always appended last, as a tuple, even when the source property was
      // not found in temp.
      result.Add((source_name, sourceType_name));
      return result.ToArray<object>();
    }
    public override async Task DoGetAllQuery(bool syncToc)
    {
      // Queries are cancelled here and again after the await, right before the new batch starts.
      this._queryHelper.CancelAllQueries();
      lock (_ItemsCount_LOCK)
      {
        this.ItemsCount.Clear();
      }
      var typeNames = await this.GetAllTypeNamesAsync();
      lock (_ItemsCount_LOCK)
      {
        if (typeNames != null)
        {
          foreach (var t in typeNames)
          {
            if (t is string t_str)
            {
              this.ItemsCount[t_str] = new CountInfo(0, true, null);
            }
            else if (t is (string t_key, string))
            {
              this.ItemsCount[t_key] = new CountInfo(0, true, t);
            }
          }
        }
      }
      this._queryHelper.CancelAllQueries();
      // The pending flag brackets the whole batch. Each flag change raises IsCounting so bindings
      // re-read the counting state.
      this._queryHelper.SetQueryBatchProcessingPending(true);
      this.NotifyPropertyChanged("IsCounting");
      await this.FireGetAllQueryAsync(syncToc);
      this._queryHelper.SetQueryBatchProcessingPending(false);
      this.NotifyPropertyChanged("IsCounting");
    }
    protected override ContextMenu GetContextMenu()
    {
      this._contextMenu ??= FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCProvenanceMenuID);
      return _contextMenu;
    }
  }
}
