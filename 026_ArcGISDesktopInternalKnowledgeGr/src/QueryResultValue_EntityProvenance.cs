/*
 * Builds a provenance view of a knowledge-graph entity. It reads the provenance fields from the
 * entity using property names resolved for the connection by DataModelHelper, and wraps every
 * declared provenance property in a DataHelper for a property grid. It then picks an icon from the
 * behavior mapped to the entity's source type. GetOrCreateInstance caches instances by entity ID
 * in the manager. Entities shown in a result row go into UniqueNamedObjects, and entities created
 * without a row go into RelatedNamedObjects. Both paths construct through the constructor, which
 * calls UpdateProvenanceProperties after the base constructor has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_EntityProvenance : QueryResultValue_Entity
  {
    public QueryResultValue_EntityProvenance(esriDataSourcesGDB.IGraphEntityValue gnov, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, string contextMenuID, bool showDomainCodeDescription = false, Dictionary<string, DomainDataHolder> provDict = null)
      : base(gnov, displayColumns, dataConnection, contextMenuID, showDomainCodeDescription)
    {
      // provDict maps property names to domain holders; when it is null, every DataHelper built
      // below gets a null domain.
      UpdateProvenanceProperties(gnov, provDict, showDomainCodeDescription);
    }

    public string Source { get; private set; }
    public string InstanceId { get; private set; }
    public string SourceType { get; private set; }
    public ProvenanceSourceType? ProvenanceSourceType { get; private set; }
    public string SourceName { get; private set; }
    public string Comment { get; private set; }
    public string Label { get; private set; }
    public string PropertyName { get; private set; }

    public Dictionary<string, IDataHelper> Values { get; private set; }

    /// <summary>
    /// Returns null when the entity or the manager is null. When a cached entry under the same ID
    /// is some other kind of named object, it is replaced by a provenance instance, so the final
    /// cast only yields a provenance object in those paths.
    /// </summary>
    public static QueryResultValue_EntityProvenance GetOrCreateInstance(esriDataSourcesGDB.IGraphEntityValue graphEntity, QueryResultRow qrr, QueryResultsManager qrm)
    {
      if (graphEntity == null || qrm == null) { return null; }

      // Domain information is fetched on every call, including calls that end up returning an
      // already cached instance.
      var provDict = qrm.DomainHelper.GetDomainInformation(qrm.DataModelProvenanceTypeName);
      QueryResultValue_NamedObject qrv_NamedObject;
      var new_ID = Utilities.TEMP_GET_ID(graphEntity);
      if (!qrm.UniqueNamedObjects.TryGetValue(new_ID, out qrv_NamedObject))
      {
        if (qrr != null)
        {
          qrv_NamedObject = new QueryResultValue_EntityProvenance(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription, provDict);
          // Dictionary.Add would throw on a duplicate key, but this branch is only reached after
          // TryGetValue missed.
          qrm.UniqueNamedObjects.Add(new_ID, qrv_NamedObject);
        }
        // Create a temporary unqiue instance for PopupInfo cases where we are not actually displaying the associated feature of the Node or Relationship
        else if (!qrm.RelatedNamedObjects.TryGetValue(new_ID, out qrv_NamedObject))
        {
          qrv_NamedObject = new QueryResultValue_EntityProvenance(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription, provDict);
          qrm.RelatedNamedObjects.Add(new_ID, qrv_NamedObject);
        }
        else if (!(qrv_NamedObject is QueryResultValue_EntityProvenance))
        {
          qrv_NamedObject = new QueryResultValue_EntityProvenance(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription, provDict);
          // Swaps the non-provenance entry for the new instance under the same ID.
          qrm.RelatedNamedObjects.Remove(new_ID);
          qrm.RelatedNamedObjects.Add(new_ID, qrv_NamedObject);
        }
      }
      else if (!(qrv_NamedObject is QueryResultValue_EntityProvenance))
      {
        qrv_NamedObject = new QueryResultValue_EntityProvenance(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription, provDict);
        qrm.UniqueNamedObjects.Remove(new_ID);
        qrm.UniqueNamedObjects.Add(new_ID, qrv_NamedObject);
      }

      if (qrr != null)
      {
        // ContainingQRRs is a HashSet, so passing the same row twice records it once. Instances
        // created without a row record no row at all.
        qrv_NamedObject.ContainingQRRs.Add(qrr);
      }

      return qrv_NamedObject as QueryResultValue_EntityProvenance;
    }

    /// <summary>
    /// Each provenance field is read in its own try block. A failing lookup therefore nulls only
    /// that one property, and a value that is not a string also becomes null through the as cast.
    /// When gnov is null, nothing is set, not even the icon.
    /// </summary>
    internal void UpdateProvenanceProperties(esriDataSourcesGDB.IGraphEntityValue gnov, Dictionary<string, DomainDataHolder> provDict, bool showDomainCodeDescription)
    {
      if (gnov != null)
      {
        var gev = gnov;

        try
        {
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.InstanceId));
          InstanceId = a as string;
        }
        catch
        { InstanceId = null; }

        try
        {
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceType));
          SourceType = a as string;
        }
        catch
        { SourceType = null; }

        try
        {
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceName));
          SourceName = a as string;
        }
        catch
        { SourceName = null; }

        try
        {
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source));
          Source = a as string;
        }
        catch
        { Source = null; }

        try
        {
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Comment));
          Comment = a as string;
        }
        catch
        { Comment = null; }

        try
        {
          // The value of the TypeName provenance property is what populates Label.
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.TypeName));
          Label = a as string;
        }
        catch
        { Label = null; }

        try
        {
          object a = gev.QueryValue(DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.PropertyName));
          PropertyName = a as string;
        }
        catch
        { PropertyName = null; }

        
        try
        {
          // Values is created before anything that can throw. If a later step fails, Values stays
          // empty or partly filled rather than null.
          Values = new Dictionary<string, IDataHelper>();
          // temp holds the declared provenance properties. Their names and types drive both the
          // value conversion and the placeholder rows, and their order decides the order of keys
          // in Values.
          var temp = DataModelHelper.GetProvenancePropertiesNameAndType(DataConnection);

          // The three arrays are parallel: index i gives a property's name, its value and its
          // graph data type.
          gnov.GetAllWithDataType(out Array propertyNames, out Array values, out Array dataTypes);

          var dispColumnValues = new List<IDataHelper>();

          for (int i = 0; i < propertyNames.Length; i++)
          {
            object o = values.GetValue(i);
            string keyName = propertyNames.GetValue(i).ToString();
            esriDataSourcesGDB.esriGraphDataValueType dt = (esriDataSourcesGDB.esriGraphDataValueType)dataTypes.GetValue(i);

            //Convert the value and data type
            quaraRel.esriFieldType? fld = null;
            (o, fld) = Utilities.Get_Value_FieldType_FromValue(keyName, values.GetValue(i), dt, temp);

            //do not include values that fail conversion into esriFieldType
            if (fld != null)
            {
              // Only reached when the conversion produced a field type. Properties that fail
              // conversion get no row of their own, but they still receive a placeholder below if
              // they are declared.
              var t = Utilities.MapObjectTypeToFieldType(o, dt, fld);

              // Object initializers assign in written order. Value is therefore set before
              // DomainDataHolder, whose setter runs InitializeDomain, so the coded-value lookup
              // matches against the converted value.
              var displayValue = new DataHelper() { Value = o, PropertyName = keyName, Type = t, DomainDataHolder = provDict != null && provDict.TryGetValue(keyName, out DomainDataHolder v) ? v : null, ShowDomainCodeDescription = showDomainCodeDescription };
              dispColumnValues.Add(displayValue);
            }
          }

          //Add the missing properties to the datagrid in case the geoevent does not have the properties
          for (int i = 0; i < temp.Count; i++)
          {
            // Matching is ordinal and case-sensitive. Only declared properties reach Values. For
            // example, with declared [InstanceId, Comment] and entity properties [InstanceId,
            // Extra], Values holds the real InstanceId, a DBNull Comment that displays as Null,
            // and no Extra.
            IDataHelper dispItem = dispColumnValues.FirstOrDefault(x => string.Equals(x.PropertyName, temp[i].Name));
            if (dispItem == null)
            {
              var displayValue = new DataHelper() { Value = DBNull.Value, PropertyName = temp[i].Name, Type = temp[i].Type, DomainDataHolder = provDict != null && provDict.TryGetValue(temp[i].Name, out DomainDataHolder v) ? v : null, ShowDomainCodeDescription = showDomainCodeDescription };
              Values[temp[i].Name] = displayValue;
            }
            else
            {
              Values[dispItem.PropertyName] = dispItem;
            }
          }
        }
        catch (Exception) { }

        Dictionary<string, ProvenanceSourceType?> pairs = new Dictionary<string, ProvenanceSourceType?>();
        // Each source-type value is mapped to a ProvenanceSourceType through its behavior; a
        // repeated value overwrites the earlier mapping. When the pair list is null,
        // ProvenanceSourceType is left unchanged.
        var provenanceSourceTypePairs = DataModelHelper.GetProvenanceSourceTypeValueBehaviourPairs(DataConnection);
        if (provenanceSourceTypePairs != null)
        {
          foreach (var item in provenanceSourceTypePairs)
          {
            var (value, behavior) = item;
            pairs[value] = Utilities.ProvenanceHelper.ConvertToProvenanceSourceType(behavior);
          }

          // A null SourceType, or a SourceType value that has no pair, yields null and therefore
          // the generic icon.
          ProvenanceSourceType = SourceType != null && pairs.TryGetValue(SourceType, out ProvenanceSourceType? sourceType) ? sourceType : null;
        }

        if (ProvenanceSourceType != null)
        {
          // Document, URL and String each get a dedicated icon. Any other type, like a null type,
          // falls back to Provenance16.
          switch (ProvenanceSourceType)
          {
            case ArcGIS.Desktop.Internal.KnowledgeGraph.ProvenanceSourceType.Document:
              DisplayIcon = Utilities.GetImage("ProvenanceDoc16");
              break;
            case ArcGIS.Desktop.Internal.KnowledgeGraph.ProvenanceSourceType.URL:
              DisplayIcon = Utilities.GetImage("ProvenanceURL16");
              break;
            case ArcGIS.Desktop.Internal.KnowledgeGraph.ProvenanceSourceType.String:
              DisplayIcon = Utilities.GetImage("ProvenanceText16");
              break;
            default:
              DisplayIcon = Utilities.GetImage("Provenance16");
              break;
          }
        }
        else
        {
          DisplayIcon = Utilities.GetImage("Provenance16");
        }
      }
    }

    /// <summary>
    /// Create a provenance instance that will not be automatically cached to be updated when the entity is updated
    /// </summary>
    public static QueryResultValue_EntityProvenance CreateInstance_NoTracking(esriDataSourcesGDB.IGraphEntityValue graphEntity, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection cwc)
    {
      // This instance is not cached and has no context menu ID. It shows raw codes rather than
      // domain descriptions, and because no domain dictionary is passed, every DataHelper's domain
      // is null.
      return new QueryResultValue_EntityProvenance(graphEntity, displayColumns, cwc, null, false);
    }

  }
}
