using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  /// <summary>
  /// The designer as a pane: its public data model view, its contents and its saved view state (the keys
  /// that ApplyViewState reads back), and the graph control's command channel.
  /// </summary>
  public partial class DataModelDesignerViewModel
  {
    private Contents _contents;
    private KnowledgeGraphDataModelViewInternal _dataModelViewInternal;
    private Action<GraphControlCommand, object> _graphControlCallback;

    public KnowledgeGraphDataModelView DataModelView
    {
      get
      {
        _dataModelViewInternal ??= new KnowledgeGraphDataModelViewInternal(this);
        return _dataModelViewInternal.ToDataModelView();
      }
    }

    public bool ContentsReady => true;

    public Contents Contents
    {
      get
      {
        if (_contents == null)
        {
          _contents = new Contents();
          _contents.ContentsViewModel = this;
          _contents.OperationManager = OperationManager;
          // In test mode no WPF control is created.
          if (!FrameworkApplication.TestMode)
            _contents.ContentsView = new DataModelTocView() { DataContext = _tocViewModel };
        }
        return _contents;
      }
    }

    public override CIMView ViewState
    {
      get
      {
        var cimView = new CIMGenericView { ViewType = KnowledgeGraphConstants.DataModelDesignerViewID };
        cimView.ViewProperties = new Dictionary<string, object>();
        cimView.InstanceID = (int)this.InstanceID;
        cimView.ViewProperties["HasCustomProperties"] = true;
        cimView.ViewProperties["LastSplitterPercentage"] = ShowDetails ? SplitterPercentage : LastSplitterPercentage;
        cimView.ViewProperties["ShowDetails"] = ShowDetails;
        cimView.ViewProperties["SelectedDetailsPage"] = SelectedDetailsPage;
        cimView.ViewProperties["ShowEntitiesColored"] = _currentConfiguration.ShowEntitiesColorCoded;
        cimView.ViewProperties["ShowRelationshipsColored"] = _currentConfiguration.ShowRelationshipsColorCoded;
        cimView.ViewProperties["CurrentSelectionPath"] = PrepareTocSelection(false, false)?.PathsToString() ?? string.Empty;
        return cimView;
      }
    }

    public void RegisterCommandCallback(Action<GraphControlCommand, object> commandCallback)
    {
      _graphControlCallback = commandCallback;
    }

    public void UnregisterCommandCallback()
    {
      _graphControlCallback = null;
    }

    /// <summary>The graph control is ready: the saved layout and selection are restored into it.</summary>
    public void GraphInitialized()
    {
      ApplyViewState();
    }

    /// <summary>
    /// A relationship drawn between two entity types in the graph: the relationship type dialog opens
    /// with both ends set; the new type (none when cancelled or already there) goes back to the graph.
    /// </summary>
    public RelationshipTypeInfo RelationshipCreationRequested(EntityTypeInfo originEntity, EntityTypeInfo destinationEntity)
    {
      return CreateRelationshipTypeFromDialog(originEntity, destinationEntity);
    }
  }
}
