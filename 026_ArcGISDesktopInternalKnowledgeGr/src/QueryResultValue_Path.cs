/*
 * Expands a graph path into alternating entities and relationships. With count relationships the
 * list holds count+1 entities, so two relationships give E0, R0, E1, R1, E2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class QueryResultValue_Path : QueryResultValue_Array
  {
    public QueryResultValue_Path(esriDataSourcesGDB.IGraphPathValue graphPath, QueryResultRow qrr, QueryResultsManager qrm)
    {
      var count = graphPath.RelationshipCount;
      for (ulong i = 0; i < count; i++)
      {
        Add(QueryResultValue_Entity.GetOrCreateInstance(graphPath[i], qrr, qrm));
        Add(QueryResultValue_Relationship.GetOrCreateInstance(graphPath.get_Relationship(i), qrr, qrm));
      }
      Add(QueryResultValue_Entity.GetOrCreateInstance(graphPath[count], qrr, qrm));
    }

    #region Overrides
    /// <summary>
    /// A relationship whose DestinationID equals the ID of the preceding named object is drawn
    /// reversed. For example, with entities A and B, relationship r renders as A-r-&gt;B when its
    /// destination is B, and as A&lt;-r-B when its destination is A.
    /// </summary>
    internal override void AddDisplayValue(List<QueryResultValue> dispList, StringBuilder sb)
    {
      object lastID = null;
      for (int i = 0; i < Values.Count; i++)
      {
        var rel = Values[i] as QueryResultValue_Relationship;
        bool isReverse = false;
        if (rel != null)
        {
          isReverse = rel.DestinationID.Equals(lastID);
          sb.Append(isReverse ? "<-" : "-");
        }
        Values[i].AddDisplayValue(dispList, sb);
        if (rel != null)
        {
          sb.Append(isReverse ? "-" : "->");
        }
        var entity = Values[i] as QueryResultValue_NamedObject;
        lastID = entity?.ID;
      }
    }
    #endregion
  }
}
