using ArcGIS.Core.Internal;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class KnowledgeGraphViewVM
  {
    /// <summary>The investigation the view belongs to (its path): views of one investigation go together.</summary>
    internal string GroupID { get; private set; }

    /// <summary>The knowledge graph's domain as its data model gives it (read on the worker thread).</summary>
    internal IGraphDomain GraphDomain
    {
      get
      {
        Interop.ThrowOnWrongThread();
        return new GraphDomainOfDataModel(DataModelHelper.GetDataModel(DataConnection), DataConnection);
      }
    }
  }
}
