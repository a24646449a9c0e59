using System.Collections.Generic;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>A document record shown as an entity, with where the document is and its file extension.</summary>
  public class QueryResultValue_EntityDocument : QueryResultValue_Entity
  {
    public QueryResultValue_EntityDocument(IGraphEntityValue graphEntity, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection, string contextMenuID, bool showDomainCodeDescription = false)
      : base(graphEntity, displayColumns, dataConnection, contextMenuID, showDomainCodeDescription)
    {
      UpdateDocumentProperties(graphEntity);
    }

    public string Url { get; set; }

    public string FileExtension { get; set; }

    /// <summary>Reads the document's url and file extension; one that can't be read stays null.</summary>
    internal void UpdateDocumentProperties(IGraphEntityValue graphEntity)
    {
      if (graphEntity == null)
        return;
      try { Url = graphEntity.QueryValue(DataModelHelper.GetDocumentPropertyName(DataConnection, DocumentPropertyEnum.Url)) as string; }
      catch { Url = null; }
      try { FileExtension = graphEntity.QueryValue(DataModelHelper.GetDocumentPropertyName(DataConnection, DocumentPropertyEnum.FileExtension)) as string; }
      catch { FileExtension = null; }
    }

    /// <summary>
    /// As a provenance record is made: null without an entity or manager; kept in the manager's
    /// unique named objects when a row shows it (the row is recorded on it), else in its related
    /// named objects; a kept object of another kind under the same ID is replaced.
    /// </summary>
    public static QueryResultValue_EntityDocument GetOrCreateInstance(IGraphEntityValue graphEntity, QueryResultRow qrr, QueryResultsManager qrm)
    {
      if (graphEntity == null || qrm == null)
        return null;
      var id = Utilities.TEMP_GET_ID(graphEntity);
      var objects = qrr != null || qrm.UniqueNamedObjects.ContainsKey(id) ? qrm.UniqueNamedObjects : qrm.RelatedNamedObjects;
      if (!objects.TryGetValue(id, out var namedObject) || namedObject is not QueryResultValue_EntityDocument)
      {
        namedObject = new QueryResultValue_EntityDocument(graphEntity, qrm.DisplayColumns, qrm.DataConnection, qrm.ContextMenuID, qrm.ShowDomainCodeDescription);
        objects[id] = namedObject;
      }
      if (qrr != null)
        namedObject.ContainingQRRs.Add(qrr);
      return (QueryResultValue_EntityDocument)namedObject;
    }

    public static QueryResultValue_EntityDocument CreateInstance_NoTracking(IGraphEntityValue graphEntity, List<QueryResultDataColumn> displayColumns, ArcGIS.Core.CIM.CIMWorkspaceConnection cwc)
    {
      return new QueryResultValue_EntityDocument(graphEntity, displayColumns, cwc, null, false);
    }
  }
}
