/*
 * Builds a histogram of type names whose bars count the OIDs listed for each type, taken straight
 * from type-to-OID dictionaries without a query. SetValue replaces the counts of one value type
 * inside a batch update. The entity and relationship subclasses only pass their OnQueryDone
 * through to the base.
 */
using esriDataSourcesGDB;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public abstract class HistogramCategoryTypename : HistogramCategory
  {
    public HistogramCategoryTypename(String serviceURI) : base(serviceURI) {
    }

    /// <summary>
    /// Fills the total counts, the Value type.
    /// </summary>
    public void SetUniverse(Dictionary<String, List<Int64>> typeOIDDict) {
      SetValue(typeOIDDict, HistogramValueTypes.Value);
    }

    public void SetValue(Dictionary<String, List<Int64>> typeOIDDict, HistogramValueTypes valueType) {
      StartBatchUpdate();
      // A null dictionary leaves the current counts as they are, though the batch update is still
      // opened and closed. Example: {"A": [1, 2, 3], "B": null} clears this value type and then
      // sets A to 3 and B to 0.
      if (typeOIDDict != null) {
        ClearAllValues(valueType);
        foreach (var kvp in typeOIDDict) {
          var item = new HistogramItem(kvp.Key, ViewMode);
          switch (valueType) {
            case HistogramValueTypes.Value:
              // A null OID list counts as zero.
              item.Value = kvp.Value?.Count ?? 0;
              break;
            case HistogramValueTypes.SelectedValue:
              item.SelectedValue = kvp.Value?.Count ?? 0;
              break;
            case HistogramValueTypes.HighlightedValue:
              item.HighlightedValue = kvp.Value?.Count ?? 0;
              break;
          }
          // SetValue mode writes only this value type's count into the item with the same label.
          MergeAllOrSetValueOrAddItem(item, MergeOrSet.SetValue, valueType);
        }
      }
      FinishBatchUpdate();
    }

    /// <summary>The counts come from the type-to-OID lists; no query runs, so no row arrives.</summary>
    public override void OnQueryCallback(int queryID, IGraphRow graphRow) {
    }
  }

  public class HistogramCategoryTypenameEntities : HistogramCategoryTypename
  {
    public HistogramCategoryTypenameEntities(String serviceURI) : base(serviceURI) {
    }

    public override void OnQueryDone(int queryID, bool wasCancelled) {
      base.OnQueryDone(queryID, wasCancelled);
    }
  }

  public class HistogramCategoryTypenameRelationships : HistogramCategoryTypename
  {
    public HistogramCategoryTypenameRelationships(String serviceURI) : base(serviceURI) {
    }

    public override void OnQueryDone(int queryID, bool wasCancelled) {
      base.OnQueryDone(queryID, wasCancelled);
    }
  }
}
