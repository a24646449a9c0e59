using System;
using System.Collections.Generic;
using System.Text;

using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Base for entities and relationships: display text, IDs, type name and the configured display
  /// column values.
  /// </summary>
  public abstract class QueryResultValue_NamedObject : QueryResultValue_SelectableObject
  {
    private List<QueryResultDataColumn> _displayColumns;

    /// <summary>
    /// This constructor does not call UpdateProperties, so ID, Type and the display column values
    /// keep their defaults.
    /// </summary>
    public QueryResultValue_NamedObject(esriDataSourcesGDB.IGraphObjectValue gav, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, string contextMenuID, bool showDomainCodeDescription = false)
    {
      DataConnection = dataConnection;
      this._displayColumns = displayColumns;
      ContextMenuID = contextMenuID;
    }
    public QueryResultValue_NamedObject(esriDataSourcesGDB.IGraphNamedObjectValue gnov, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, string contextMenuID, bool showDomainCodeDescription = false)
    {
      DataConnection = dataConnection;
      this._displayColumns = displayColumns;
      ContextMenuID = contextMenuID;
      UpdateProperties(gnov, showDomainCodeDescription);
    }

    /// <summary>
    /// This is the entire list of QRRs to which this NamedObject belongs. It will
    /// use memory, but it is necessary to select the proper data when the user
    /// selects a subset of rows for graphing.
    /// 
    /// Note: Normally this list will have only one or a very few members. Memory
    ///       consumption will probably not be an issue.
    /// </summary>
    public HashSet<QueryResultRow> ContainingQRRs { get; set; } = new HashSet<QueryResultRow>();

    /// <summary>
    /// Pending text is flushed as its own display value first, so this object stays a separate item
    /// in the list. The builder is left empty.
    /// </summary>
    internal override void AddDisplayValue(List<QueryResultValue> dispList, StringBuilder sb)
    {
      if (0 < sb.Length)
      {
        dispList.Add(new QueryResultValue_DisplayValue(sb.ToString()));
        sb.Clear();
      }
      dispList.Add(this);
    }

    object _id = null;
    public object ID
    {
      get { return _id; }
      set { SetProperty<object>(ref _id, value); }
    }

    /// <summary>
    /// -1 means the object has no OID.
    /// </summary>
    private long _objectID = -1;
    public long ObjectID
    {
      get { return _objectID; }
      set { SetProperty<long>(ref _objectID, value); }
    }

    private System.Collections.Generic.List<string> _displayColumnValues;
    public System.Collections.Generic.IReadOnlyList<string> DisplayColumnValues
    {
      get { return _displayColumnValues; }
    }

    //Used to indicate if the display value/label was a result of the search.
    //  EMPTY_STRING  - Search was not used, or there was no match at all in this object
    //  NON_EMPTY     - Displayed value/label was contain a match with the search string.
    //                  This value contains additional data about what was matched.
    string _searchContext = "";
    public string SearchContext
    {
      get { return _searchContext; }
      set { SetProperty<string>(ref _searchContext, value); }
    }

    //Used in a table to show the Type of an entity/relationship/path
    string _type;
    public string Type
    {
      get { return _type; }
      set { SetProperty<string>(ref _type, value); }
    }

    /// <summary>
    /// The domain code value
    /// </summary>
    public object DomainCode { get; internal set; }
    /// <summary>
    /// The displayed property name
    /// </summary>
    public string DisplayPropertyName { get; set; }
    /// <summary>
    /// Dataset and Type are set only for entity or relationship values. For any other value they
    /// keep their current values, which the display expression and column lookups below still use.
    /// </summary>
    internal void UpdateProperties(esriDataSourcesGDB.IGraphNamedObjectValue gnov, bool showDomainCodeDescription = false)
    {
      esriDataSourcesGDB.IGraphEntityValue gev = gnov as esriDataSourcesGDB.IGraphEntityValue;
      if (gev != null)
      {
        Dataset = KnowledgeGraphItemType.Entity;
        DatasetName = Properties.Resources.Entity;
        Type = gev.Label;
      }
      else
      {
        esriDataSourcesGDB.IGraphRelationshipValue grv = gnov as esriDataSourcesGDB.IGraphRelationshipValue;
        if (grv != null)
        {
          Dataset = KnowledgeGraphItemType.Relationship;
          DatasetName = Properties.Resources.Relationship;
          Type = grv.TypeName;
        }
      }

      //Set the display expression value
      (string DisplayText, object domainCodeValue, string fieldName) = Utilities.GetDisplayExpressionValue(gnov, DataConnection, Dataset, Type, showDomainCodeDescription);
      DisplayExpressionValue = DisplayText;
      DomainCode = domainCodeValue;
      DisplayPropertyName = fieldName;

      //Set the OID if available
      if (gnov != null)
      {
        this.ID = Utilities.TEMP_GET_ID(gnov);

        if (gnov.HasOID == true)
        {
          this.ObjectID = gnov.OID;
        }
      }

      //Build the display column values
      if (_displayColumns != null)
      {
        _displayColumnValues = new List<string>();
        foreach (var c in _displayColumns)
        {
          string dispColVal = null;
          List<string> propList;
          // Values of all properties configured for this Type are joined with no separator. For
          // example, A = 1 and B = x give "1x". A column with no configuration adds null, so the
          // list stays aligned with the columns by index.
          if (c.ConfiguredProperties.TryGetValue(Type, out propList))
          {
            foreach (string s in propList)
            {
              object o = null;
              esriDataSourcesGDB.esriGraphDataValueType dt = esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN;
              if (gnov != null)
              {
                gnov.QueryValueAndDataType(s, out o, out dt);
              }
              dispColVal += QueryResultRow.GetValue_NoNamedObjects(o, dt)?.ToString();
            }
          }
          _displayColumnValues.Add(dispColVal);
        }
        NotifyPropertyChanged(() => DisplayColumnValues);
      }
    }

    internal override void ResetDisplayIcon()
    {
      // Anything that is not an entity gets the relationship icon.
      DisplayIcon = Dataset == KnowledgeGraphItemType.Entity ? Utilities.GetImage("Entity16") : Utilities.GetImage("Relationship16");
    }

  }
}
