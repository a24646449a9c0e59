using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>A knowledge graph object returned whole by a pop-up query.</summary>
  public record KnowledgeGraphPopupObject(string TypeName, string Identifier, string GlobalId, bool IsEntity, string ShapeField, mitaDorType GeometryType, object[] Attributes);

  /// <summary>Gathers what a knowledge graph pop-up query returns and hands it to its handler when the query ends.</summary>
  public class KnowledgeGraphPopupQueryCallback : IKnowledgeGraphPopupQueryCallback
  {
    private readonly KnowledgeGraphPopupQueryReturnHandler _handler;

    public KnowledgeGraphPopupQueryCallback(KnowledgeGraphPopupQueryReturnHandler handler) => _handler = handler;

    public List<(string TypeName, string Identifier)> ObjectIdentities { get; } = new List<(string, string)>();

    public List<KnowledgeGraphPopupObject> FullObjects { get; } = new List<KnowledgeGraphPopupObject>();

    public bool HasError { get; private set; }

    public void OnObjectIdentityReturned(int queryID, string typeName, string identifier) => ObjectIdentities.Add((typeName, identifier));

    public void OnFullObjectReturned(int queryID, string typeName, string identifier, string globalid, bool isEntity, string shapeField, mitaDorType geomType, object[] attributes)
      => FullObjects.Add(new KnowledgeGraphPopupObject(typeName, identifier, globalid, isEntity, shapeField, geomType, attributes));

    public void OnQueryDone(int queryID, long baseObjectOID) => _handler?.OnKnowledgeGraphPopupQueryReturned(queryID, baseObjectOID, this);

    /// <summary>The query failed: what came back so far is handed on, marked by HasError.</summary>
    public void OnQueryError(int queryID)
    {
      HasError = true;
      _handler?.OnKnowledgeGraphPopupQueryReturned(queryID, -1, this);
    }
  }
}
