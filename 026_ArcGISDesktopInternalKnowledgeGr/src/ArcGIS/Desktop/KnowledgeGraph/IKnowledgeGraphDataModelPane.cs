using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.KnowledgeGraph
{
  /// <summary>
  /// Defines the contract for a project window pane that provide access to a <see cref="KnowledgeGraphDataModelView"/> control.
  /// </summary>
  public interface IKnowledgeGraphDataModelPane
  {
    /// <summary>
    /// Gets the data model view object associated with the pane.
    /// </summary>
    KnowledgeGraphDataModelView DataModelView
    {
      // Read-only; callers reach the data model's contents through this view, which the pane
      // supplies and the caller never sets.
      get;
    }

    /// <inheritdoc cref="IProjectWindowPane.Caption" />
    string Caption { get; set; }

    /// <inheritdoc cref="IProjectItem.ViewState" />
    CIMView ViewState { get; }
  }
}
