/*
 * Stores a knowledge graph service URI; UpdateDataModel returns an already completed task and does
 * no work.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class KnowledgeGraphDataModel
  {
    private string _serviceURI;

    public KnowledgeGraphDataModel(String serviceURI) {
      _serviceURI = serviceURI;
    }

    public bool HasError { get; private set; } = false;

    internal Task UpdateDataModel() {
      return Task.CompletedTask;
    }
  }
}
