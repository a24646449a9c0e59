/*
 * Builds and runs histogram queries that count provenance records grouped by the value of the
 * provenance property given by Name. AppendQueryText and AppendQueryTextBoth write the query text:
 * a short direct match on the provenance type when no IDs, where clauses or exclusions narrow it,
 * and otherwise the shared query helper or the base class. GetResult_OnQueryCallback turns each
 * result row into a histogram item. When Name is the source property, a Value query also gathers
 * its values as document IDs, and once it finishes OnQueryDone sends a second query whose rows
 * relabel the matching items with document names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;
using braroZo;
using mitaDor;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class HistogramCategoryQueryProvenanceProperty : HistogramCategoryQueryBase
  {
    #region Class Data Members
    /// <summary>
    /// Set by GetNewQueryInfo for each Value query; when true, GetResult_OnQueryCallback collects
    /// values and OnQueryDone starts the document-name query.
    /// </summary>
    private bool _isSourceProperty = false;
    /// <summary>
    /// Source values seen in the current Value query, allocated only when _isSourceProperty is true
    /// and turned into the ID list of the document query in OnQueryDone.
    /// </summary>
    private HashSet<object> _docIDs = null;
    #endregion

    #region Constructors
    public HistogramCategoryQueryProvenanceProperty(CIMKnowledgeGraphDataConnection dataConnection, FilterParams filterParams)
      : base(dataConnection, filterParams)
    {
    }
    #endregion

    #region Protected & Internal Methods
    protected override void AppendQueryText(StringBuilder sb, Dictionary<string, List<object>> typesAndIDs, bool isEntity,
      List<string> bindNames, List<IGraphValue> bindParams, IReadOnlyList<Filter> filterList,
      bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion)
    {
      ObjectTypeKind kind = isEntity ? ObjectTypeKind.Entity : ObjectTypeKind.Relationship;
      // A null typesAndIDs is replaced by an empty dictionary, so only the filter list contributes
      // type names.
      HashSet<string> allKVPrefixes = Filter.GetAllObjectTypes(kind, filterList, (typesAndIDs ?? new Dictionary<string, List<object>>()).Keys);
      // Item1 holds per-type where clauses for inclusion and Item2 those for exclusion; "x" names
      // the instance and "p" the provenance record in those clauses.
      var whereDicts = Filter.MakeWhereExpressionDictsForTypes(filterList, new Filter.WhereExpressionInput(kind, allKVPrefixes, "x", "p", _queryHelper.DataConnection));
      IReadOnlyDictionary<string, string> whereDict = whereDicts.Item1;
      IReadOnlyDictionary<string, string> whereDict_excl = whereDicts.Item2;
      // With a provenance inclusion filter the helper is given "p" as the provenance variable, so
      // only the RETURN is appended; otherwise a MATCH on the provenance type ties each p to its
      // instance through the instance-id property. Exclusion clauses and their "p" variable are
      // passed only when an exclusion filter is present.
      this._queryHelper?.AppendQueryUsingTypeAndIDs(sb, typesAndIDs, isEntity, "x",
        filterListHasProvenanceInclusion
          ? $"RETURN count(*), p.`{Name}` "
          : $"MATCH (p:`{DataModelHelper.GetProvenanceTypeName(_queryHelper.DataConnection)}`) " +
            $"WHERE id(x) = p.`{DataModelHelper.GetProvenancePropertyName(_queryHelper.DataConnection, ProvenancePropertyNameEnum.InstanceId)}` " +
            $"RETURN count(*), p.`{Name}` ",
        bindNames, bindParams, null, null, whereDict,
        filterListHasProvenanceInclusion ? "p" : null,
        filterListHasProvenanceExclusion ? whereDict_excl : null,
        filterListHasProvenanceExclusion ? "p" : null,
        false);
    }

    protected override void AppendQueryTextBoth(StringBuilder sb,
      Dictionary<string, List<object>> typesAndIDs_entities, Dictionary<string, List<object>> typesAndIDs_relationships,
      List<string> bindNames, List<IGraphValue> bindParams, IReadOnlyList<Filter> filterList,
      bool filterListHasProvenanceInclusion, bool filterListHasProvenanceExclusion)
    {
      // True only when the dictionary is non-null, non-empty and has a key for every data model
      // type name; extra keys do not matter.
      bool AllTypes(Dictionary<string, List<object>> typesAndIDs, string[] dataModelTypes)
      {
        if ((typesAndIDs is object) && (0 < typesAndIDs.Count))
        {
          foreach (string instanceTypeName in dataModelTypes)
          {
            if (!typesAndIDs.TryGetValue(instanceTypeName, out List<object> _))
            {
              return false;
            }
          }
          return true;
        }
        return false;
      }

      // True when the dictionary is null or empty or every ID list is null or empty, e.g. {A: [],
      // B: null} gives true but {A: [7]} gives false.
      bool NoIDs(Dictionary<string, List<object>> typesAndIDs)
      {
        if ((typesAndIDs is object) && (0 < typesAndIDs.Count))
        {
          foreach (KeyValuePair<string, List<object>> kvp in typesAndIDs)
          {
            if (kvp.Value is object && (0 < kvp.Value.Count))
            {
              return false;
            }
          }
        }
        return true;
      }

      // True unless some requested type has a non-empty where clause in whereDict; types with no
      // entry count as unfiltered.
      bool NoFilters(Dictionary<string, List<object>> typesAndIDs, IReadOnlyDictionary<string, string> whereDict)
      {
        if ((typesAndIDs is object) && (0 < typesAndIDs.Count))
        {
          foreach (KeyValuePair<string, List<object>> kvp in typesAndIDs)
          {
            if (whereDict.TryGetValue(kvp.Key, out string whereClause) && !string.IsNullOrEmpty(whereClause))
            {
              return false;
            }
          }
        }
        return true;
      }

      // With no requested types of either kind nothing is appended, leaving sb unchanged.
      if ((typesAndIDs_entities is null && typesAndIDs_relationships is null) ||
        ((typesAndIDs_entities is null || typesAndIDs_entities.IsEmpty())
          && (typesAndIDs_relationships is null || typesAndIDs_relationships.IsEmpty())))
      {
        return;
      }
      // Where clauses are built separately per kind because type names are resolved by kind; only
      // Item1 is used here, since any exclusion sends the work to the base.
      HashSet<string> allKVPrefixes_e = Filter.GetAllObjectTypes(ObjectTypeKind.Entity, filterList, (typesAndIDs_entities ?? new Dictionary<string, List<object>>()).Keys);
      var whereDicts_e = Filter.MakeWhereExpressionDictsForTypes(filterList, new Filter.WhereExpressionInput(ObjectTypeKind.Entity, allKVPrefixes_e, "x", "p", _queryHelper.DataConnection));
      IReadOnlyDictionary<string, string> whereDict_e = whereDicts_e.Item1;
      HashSet<string> allKVPrefixes_r = Filter.GetAllObjectTypes(ObjectTypeKind.Relationship, filterList, (typesAndIDs_relationships ?? new Dictionary<string, List<object>>()).Keys);
      var whereDicts_r = Filter.MakeWhereExpressionDictsForTypes(filterList, new Filter.WhereExpressionInput(ObjectTypeKind.Relationship, allKVPrefixes_r, "x", "p", _queryHelper.DataConnection));
      IReadOnlyDictionary<string, string> whereDict_r = whereDicts_r.Item1;
      // These flags are true only when every data model type of that kind is requested; both are
      // needed for the unrestricted match below.
      bool combinedTypes_e = AllTypes(typesAndIDs_entities, DataModelHelper.GetDataModelEntityTypeNames(_queryHelper.DataConnection));
      bool combinedTypes_r = AllTypes(typesAndIDs_relationships, DataModelHelper.GetDataModelRelationshipTypeNames(_queryHelper.DataConnection));
      bool noIDs_e = NoIDs(typesAndIDs_entities);
      bool noIDs_r = NoIDs(typesAndIDs_relationships);
      bool noFilter_e = NoFilters(typesAndIDs_entities, whereDict_e);
      bool noFilter_r = NoFilters(typesAndIDs_relationships, whereDict_r);
      if (combinedTypes_e && combinedTypes_r && noIDs_e && noIDs_r && noFilter_e && noFilter_r && !filterListHasProvenanceExclusion)
      {
        // The simplest use case, no filters or IDs: All types requested and we're over all instances
        sb.Append($"MATCH (p:`").Append(DataModelHelper.GetProvenanceTypeName(_queryHelper.DataConnection)).Append("`) ")
          .Append($"RETURN count(*), p.`").Append(Name).Append("` ");
      }
      else if (noIDs_e && noIDs_r && noFilter_e && noFilter_r && !filterListHasProvenanceExclusion)
      {
        // Simple case but acknowledging that a subset of types might be requested with no IDs or filters.
        // The requested type names are passed as a single array parameter so the query text stays the same.
        string typeNameParameter = "typeNames";
        // The parameter name and its array value are appended together; keys of both dictionaries
        // go into one array, e.g. entity Person and relationship Owns give [Person, Owns].
        bindNames.Add(typeNameParameter);
        var gvarray = new GraphArrayValue();
        typesAndIDs_entities?.ForEach(kvp => gvarray.AddValue(kvp.Key));
        typesAndIDs_relationships?.ForEach(kvp => gvarray.AddValue(kvp.Key));
        bindParams.Add(gvarray);
        sb.Append($"MATCH (p:`").Append(DataModelHelper.GetProvenanceTypeName(_queryHelper.DataConnection)).Append("`) ");
        sb.Append($"WHERE p.`").Append(DataModelHelper.GetProvenancePropertyName(_queryHelper.DataConnection, ProvenancePropertyNameEnum.TypeName)).Append("` IN $`").Append(typeNameParameter).Append("` ");
        sb.Append($"RETURN count(*), p.`").Append(Name).Append("` ");
      }
      else
      {
        // Requested IDs, where clauses or a provenance exclusion need the base class's per-type
        // query.
        base.AppendQueryTextBoth(sb, typesAndIDs_entities, typesAndIDs_relationships, bindNames, bindParams, filterList, filterListHasProvenanceInclusion, filterListHasProvenanceExclusion);
      }
    }

    internal override QueryInfo GetNewQueryInfo(HistogramValueTypes v)
    {
      if (HistogramValueTypes.Value == v)
      {
        // Recomputed on every Value query so the current Name is used; other value types leave the
        // flag and the ID set as they were.
        _isSourceProperty = Name == DataModelHelper.GetProvenancePropertyName(_queryHelper.DataConnection, ProvenancePropertyNameEnum.Source);
        if (_isSourceProperty)
        {
          // A fresh set per Value query keeps IDs from an earlier run out of the follow-up
          // document query.
          _docIDs = new HashSet<object>();
        }
      }
      return new QueryInfo(v);
    }

    public override void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      // Rows of the document-name query hold id(x) in column 0 and the document name property in
      // column 1, unlike histogram rows.
      if (_queryHelper.GetQueryRefObj(queryID) is ProvSourceDocIDQueryInfo)
      {
        if (_queryHelper.IsQueryCancelled(queryID))
        {
          return;
        }
        // Column 0 is formatted the same way as item names in GetResult_OnQueryCallback, so this
        // string finds the item built from that source value; docCount holds column 1, the
        // document name.
        string docName = $"{QueryResultRow.GetValue_NoNamedObjects(graphRow[0], graphRow.get_DataType(0)):D}";
        string docCount = $"{QueryResultRow.GetValue_NoNamedObjects(graphRow[1], graphRow.get_DataType(1)):D}";
        HistogramItem item = GetHistogramItemByName(docName);
        if (item is object)
        {
          // Change the display name and tip to the document name.
          item.DisplayName = docCount;
          // The tip shows the new display name above the item's own name.
          item.DisplayTip = item.DisplayName + "\n" + item.Name;
          if (item.FilterParams is FilterParams_ProvProp fpp)
          {
            // The filter tag gets the same label as the item.
            fpp.TagDisplayValue = item.DisplayName;
          }
        }
        return;
      }
      base.OnQueryCallback(queryID, graphRow);
    }

    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
      object o = _queryHelper.GetQueryRefObj(queryID);
      // The document-name query skips base completion handling and falls through to the tail of
      // this method.
      if (o is ProvSourceDocIDQueryInfo idquery)
      { }
      else
      {
        base.OnQueryDone(queryID, wasCancelled);
        // Only an uncancelled Value query for the source property triggers the follow-up, since
        // only that query filled _docIDs.
        if (!wasCancelled && _isSourceProperty && o is QueryInfo qi && qi.ValueType == HistogramValueTypes.Value)
        { 
          // Now we have all the provenance documents IDs, submit a query for their document names
          var sb = new StringBuilder();
          List<string> bindNames = new List<string>();
          List<IGraphValue> bindParams = new List<IGraphValue>();
          Dictionary<string, List<object>> typesAndIDs = new Dictionary<string, List<object>>();
          // All collected IDs are listed under the document type and matched as entities.
          typesAndIDs[DataModelHelper.GetDocumentTypeName(_queryHelper.DataConnection)] = _docIDs.ToList();
          _queryHelper.AppendQueryUsingTypeAndIDs(sb, typesAndIDs, true, "x",
            $"RETURN id(x), x.`{DataModelHelper.GetDocumentPropertyName(_queryHelper.DataConnection, DocumentPropertyEnum.Name)}`",
            bindNames, bindParams);
          // Tagged with a ProvSourceDocIDQueryInfo so its rows and completion reach the branches
          // above, and sent with provenance excluded.
          _queryHelper.SendDirectQuery(sb.ToString(), new ProvSourceDocIDQueryInfo(), true, bindNames, bindParams, esriProvenanceBehavior.esriProvenanceExclude);
        }
        return;
      }

      // Reached only for the document-name query; alphabetical sorts are refreshed because the
      // display names just changed.
      _queryHelper.PopQuery(queryID);

      QueryCanceled = wasCancelled;
      NotifyPropertyChanged("QueryRunning");
      if (HistogramCategorySort.AlphaDesc == Sort || HistogramCategorySort.AlphaAsc == Sort)
      {
        RefreshDisplay();
      }
    }

    internal override HistogramItem GetResult_OnQueryCallback(QueryInfo qi, IGraphRow graphRow)
    {
      // Column 1 holds the property value; column 0 is the count.
      object value = graphRow[1];
      FilterParams_ProvProp filterParams = new FilterParams_ProvProp(FilterParams as FilterParams_ProvProp);  // Deep copy
      // Graph values and geometries are not stored as PropertyValue and keep whatever the copied
      // params hold.
      if (!(value is IGraphValue || value is IGeometry))
      {
        // Neo4j sends down encodings of DateTimeOffset as whole structures (non-scalars) that should never happen for a graph property.
        switch (value)
        {
          case ITimestampOffset o:
            // The timestamp is an OLE Automation date and the offset is given in minutes, e.g. an
            // offset of 60 gives +01:00.
            filterParams.PropertyValue = new DateTimeOffset(DateTime.FromOADate(o.TimeStamp),
              TimeSpan.FromMinutes(o.GetOffsetInMinutes()));
            break;
          default:
            filterParams.PropertyValue = value;
            break;
        }
      }
      HistogramItem result = new HistogramItem($"{QueryResultRow.GetValue_NoNamedObjects(value, graphRow.get_DataType(1)):D}", ViewMode, filterParams);
      // Null values are not collected.
      if (_isSourceProperty && qi.ValueType == HistogramValueTypes.Value && null != value)
      {
        _docIDs.Add(value); // This should only be for a Value query and only for the Property=Source and will capture all the provenance Source IDs in the given graphRow
      }
      return result;
    }

    internal override bool UseIncludeProvenance()
    {
      return true;
    }
    #endregion

    #region Inner Classes
    /// <summary>
    /// Empty marker used as the query reference object, so callbacks can tell the document-name
    /// query from histogram queries.
    /// </summary>
    private class ProvSourceDocIDQueryInfo
    { }
    #endregion
  }
}
