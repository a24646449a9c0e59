using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The results of a graph view's queries: the named objects its rows hold (and the related ones
  /// they point to), the columns they are shown with, and the view it belongs to. Its other pieces
  /// add rows, selection, sorting and domains.
  /// </summary>
  public partial class QueryResultsManager : PropertyChangedBase
  {
    /// <summary>
    /// A request to run the view's query again; PreQueryAction runs before it is sent.
    /// </summary>
    public class RefreshQueryEventArgs : EventArgs
    {
      public RefreshQueryEventArgs(Action preQueryAction)
      {
        PreQueryAction = preQueryAction;
      }

      public Action PreQueryAction { get; }
    }

    public event EventHandler<RefreshQueryEventArgs> RefreshQueryRequested;

    /// <param name="selectionAffectsRibbon">Whether a selection in these results sets the ribbon's states.</param>
    /// <param name="instanceID">The pane of the investigation view the results are shown in.</param>
    public QueryResultsManager(CIMWorkspaceConnection dataConnection, string contextMenuID, bool selectionAffectsRibbon,
      string investigationCimPath, uint instanceID, bool showDomainCodeDescription)
    {
      DataConnection = dataConnection;
      ContextMenuID = contextMenuID;
      SelectionAffectsRibbon = selectionAffectsRibbon;
      InvestigationCimPath = investigationCimPath;
      AssociatedInvestigationInstanceID = (int)instanceID;
      ShowDomainCodeDescription = showDomainCodeDescription;
    }

    public CIMWorkspaceConnection DataConnection { get; set; }
    public string ContextMenuID { get; }
    public bool SelectionAffectsRibbon { get; }
    public string InvestigationCimPath { get; }
    public int? AssociatedInvestigationInstanceID { get; }
    public bool ShowDomainCodeDescription { get; set; }
    public List<QueryResultDataColumn> DisplayColumns { get; set; } = new List<QueryResultDataColumn>();

    /// <summary>The named objects of the result rows, by ID.</summary>
    public Dictionary<object, QueryResultValue_NamedObject> UniqueNamedObjects { get; } = new Dictionary<object, QueryResultValue_NamedObject>();

    /// <summary>The named objects the rows point to without holding them, by ID.</summary>
    public Dictionary<object, QueryResultValue_NamedObject> RelatedNamedObjects { get; } = new Dictionary<object, QueryResultValue_NamedObject>();
  }
}
