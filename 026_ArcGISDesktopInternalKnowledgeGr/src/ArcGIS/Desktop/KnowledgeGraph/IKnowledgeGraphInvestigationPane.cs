using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.KnowledgeGraph
{
  /// <summary>
  /// Defines the contract for a project window pane that provide access to a <see cref="KnowledgeGraphInvestigationView"/> control.
  /// </summary>
  public interface IKnowledgeGraphInvestigationPane
  {
    /// <summary>
    /// Gets the investigation view object associated with the pane.
    /// </summary>
    KnowledgeGraphInvestigationView InvestigationView
    {
      // Read-only; the pane exposes the view it hosts, and callers reach the investigation's
      // contents only through this view.
      get;
    }

    /// <inheritdoc cref="IProjectWindowPane.Caption" />
    string Caption { get; set; }

    /// <inheritdoc cref="IProjectItem.ViewState" />
    CIMView ViewState { get; }
  }
}
