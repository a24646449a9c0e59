/*
 * Receives a returned knowledge graph popup query together with its ID, the base object OID and a
 * callback.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  public interface KnowledgeGraphPopupQueryReturnHandler
  {
    void OnKnowledgeGraphPopupQueryReturned(int queryId, long baseObjectOID, KnowledgeGraphPopupQueryCallback callBack);
  }
}
