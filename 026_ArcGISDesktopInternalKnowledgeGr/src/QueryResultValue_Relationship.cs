/*
 * Wraps a knowledge graph relationship value as a named query-result object that also records the
 * IDs of its origin and destination entities. GetOrCreateInstance keeps one object per
 * relationship ID in two caches on the QueryResultsManager. UniqueNamedObjects holds relationships
 * created for a result row, and RelatedNamedObjects holds those created without one.
 * CreateInstance_NoTracking builds an object that neither cache holds.
 */
using ArcGIS.Core.CIM;
using esriDataSourcesGDB;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_Relationship : QueryResultValue_NamedObject
  {
    public static QueryResultValue_Relationship GetOrCreateInstance(IGraphRelationshipValue graphRelationship, QueryResultRow qrr, QueryResultsManager qrm)
    {
      if (graphRelationship == null || qrm == null)
        return null;

      QueryResultValue_NamedObject objectToChange = null;

      // Both caches are keyed by this ID, so values with the same ID share one object.
      var uniqueID = Utilities.TEMP_GET_ID(graphRelationship);

      // A hit in UniqueNamedObjects is returned even when qrr is null; RelatedNamedObjects is
      // consulted only on a miss there and only when qrr is null.
      if (!qrm.UniqueNamedObjects.TryGetValue(uniqueID, out objectToChange))
      {
        if (qrr != null)
        {
          objectToChange = new QueryResultValue_Relationship(graphRelationship, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID);
          Utilities.SetDisplayExpression(graphRelationship, qrm, objectToChange);
          qrm.UniqueNamedObjects.Add(uniqueID, objectToChange);
        }
        else if (!qrm.RelatedNamedObjects.TryGetValue(uniqueID, out objectToChange))
        {
          objectToChange = new QueryResultValue_Relationship(graphRelationship, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID);
          Utilities.SetDisplayExpression(graphRelationship, qrm, objectToChange);
          qrm.RelatedNamedObjects.Add(uniqueID, objectToChange);
        }
      }

      // The row is recorded on the returned object whether it was just created or found in a
      // cache.
      if (qrr != null)
        objectToChange.ContainingQRRs.Add(qrr);

      // The as cast yields null if the object cached under this ID is a named object of another
      // kind.
      return objectToChange as QueryResultValue_Relationship;
    }

    public static QueryResultValue_Relationship CreateInstance_NoTracking(IGraphRelationshipValue graphRelationship, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection cwc)
    {
      return new QueryResultValue_Relationship(graphRelationship, displayColumns, cwc, null);
    }


    private QueryResultValue_Relationship(IGraphRelationshipValue graphRelationship, List<QueryResultDataColumn> displayColumns, CIMWorkspaceConnection dataConnection, string contextMenuID) 
      : base((IGraphNamedObjectValue)graphRelationship, displayColumns, dataConnection, contextMenuID, false)
    {
      // Origin and destination IDs are copied once at construction and cannot be changed from
      // outside.
      this.OriginID = graphRelationship.OriginEntityID;
      this.DestinationID = graphRelationship.DestinationEntityID;

    }

    public object DestinationID { get; private set; }
    public object OriginID { get; private set; }

  }
}
