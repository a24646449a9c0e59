/*
 * Gives an assistant skill a schema description of a chosen knowledge graph connection so that the
 * assistant can generate graph queries. CreateDataContextControl builds the picker control. It
 * creates one shared DataConnectionDataContext and subscribes to its changes, then loads that
 * context's connection list in the background. Each change of the selected connection makes
 * UpdateRequestContext gather entity, provenance and relationship types into a request held in
 * gqgr. GetChatRequestContext hands out whatever request was last built, together with the
 * selected connection's service URI.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using quaraRel;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using KGAssistant = ArcGIS.Desktop.Internal.Core.Assistant;
using GraphQueryGenSchema = ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Assistant
{
  internal class GraphQueryGenerationSkill : ViewModelBase, 
    KGAssistant.IAIEnterpriseSkill
  {
    /// <summary>
    /// Backing field for DataContext. The first CreateDataContextControl call creates it, and every
    /// later control binds to this same instance, so all controls share one selection.
    /// </summary>
    private DataConnectionDataContext _dataContext;
    /// <summary>
    /// Request built by the last UpdateRequestContext run. It stays null until the first selection
    /// change, and each rebuild replaces it as a whole.
    /// </summary>
    private KGAssistant.EnterpriseClient.ChatRequest.RequestContext gqgr;

    public DataConnectionDataContext DataContext
    {
      get => _dataContext;
      set => SetProperty(ref _dataContext, value, nameof (DataContext));
    }

    public char DataContextChar => '\0';

    public bool CanCreateDataContextControl => true;

    public bool CanCreatePopupDataContextControl => true;

    System.Windows.FrameworkElement KGAssistant.IAIEnterpriseSkill.CreateDataContextControl(
      KGAssistant.AIEnterpriseRequestContext context)
    {
      GraphQueryGenerationContextControl control = new GraphQueryGenerationContextControl();
      // The context is created and the handler attached only on the first call, so the handler is
      // never subscribed twice.
      if (this.DataContext == null)
      {
        this.DataContext = new DataConnectionDataContext();
        this.DataContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.DataContext_PropertyChanged);
      }
      // The connection list loads in the background. The control is bound and returned at once,
      // and its bound context is filled once UpdateDataConnections finishes.
      ThreadHelper.NonAwaitCall((System.Func<System.Threading.Tasks.Task>) (async () =>
      {
        DataConnectionDataHolder dataConnectionDataHolder = (DataConnectionDataHolder) null;
        string serviceUrl;
        // A non-empty skill context string on the incoming request context is passed on as the
        // service URL, and no connection holder is built in that case.
        if (!string.IsNullOrEmpty(context?.SkillContext))
        {
          serviceUrl = context.SkillContext;
        }
        else
        {
          // With no skill context, a holder is built from the active pane only if that pane is a
          // knowledge graph view. Otherwise both arguments go to UpdateDataConnections as null.
          KnowledgeGraphViewVM activePane = FrameworkApplication.Panes.ActivePane as KnowledgeGraphViewVM;
          if (activePane != null)
          {
            CIMWorkspaceConnection dataConnection = activePane.DataConnection;
            string graphName = activePane.GraphName;
            string serviceURI = DataConnectionHelper.GetServiceURI(activePane.DataConnection);
            dataConnectionDataHolder = new DataConnectionDataHolder()
            {
              WorkspaceConnection = dataConnection,
              Name = graphName,
              ServiceURI = serviceURI
            };
          }
          serviceUrl = (string) null;
        }
        await this.DataContext.UpdateDataConnections(dataConnectionDataHolder, serviceUrl);
      }), (System.Action) null, nameof (KGAssistant.IAIEnterpriseSkill.CreateDataContextControl));
      control.DataContext = (object) this.DataContext;
      return (System.Windows.FrameworkElement) control;
    }

    private async void DataContext_PropertyChanged(
      object sender,
      System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only a change of SelectedDataConnection rebuilds the request; notifications for all other
      // properties are ignored.
      if (!string.Equals(e.PropertyName, "SelectedDataConnection"))
        return;
      await this.UpdateRequestContext();
    }

    private async System.Threading.Tasks.Task UpdateRequestContext()
    {
      List<GraphQueryGenSchema.EntityType> entityTypes = new List<GraphQueryGenSchema.EntityType>();
      List<GraphQueryGenSchema.RelationshipType> relationshipTypes = new List<GraphQueryGenSchema.RelationshipType>();
      CIMWorkspaceConnection workspaceConnection;
      // With no selected connection, both type lists stay empty, and the request below is still
      // built with empty arrays.
      if ((workspaceConnection = this.DataContext?.SelectedDataConnection?.WorkspaceConnection) != null)
      {
        foreach (string entityName in (await DataModelHelper.GetDataModelEntityTypeNamesAsync(workspaceConnection)).Safe())
        {
          // Each entity type is fetched through its own QueuedTask.Run and awaited in turn. The
          // entity types are added in the order that the name list returns them.
          IDEGraphEntityType entityType = await QueuedTask.Run<IDEGraphEntityType>((System.Func<IDEGraphEntityType>) (() => DataModelHelper.GetEntityType(entityName, workspaceConnection)));
          GraphQueryGenSchema.EntityType e = await GetEntityType(workspaceConnection, entityType);
          entityTypes.Add(e);
        }
        CIMWorkspaceConnection connection;
        GraphQueryGenSchema.EntityType provenanceEntityType;
        // The connection is serialized to XML for the provenance check. When that check reports
        // support, the provenance type is appended after all regular entity types.
        if (await KnowledgeGraphModule.GetSupportsProvenanceAsync_IgnoreExceptions(XmlUtil.ToXml<CIMWorkspaceConnection>(workspaceConnection)))
        {
          connection = workspaceConnection;
          IDEGraphEntityType ideProvenanceType = await QueuedTask.Run<IDEGraphEntityType>((System.Func<IDEGraphEntityType>) (() => DataModelHelper.GetProvenanceType(connection)));
          provenanceEntityType = await GetEntityType(connection, ideProvenanceType);
          entityTypes.Add(provenanceEntityType);
        }
        // Relationship types are converted inline rather than through GetEntityType. Besides role,
        // indexes and properties, they also carry their observed end points.
        foreach (string relationshipName in (await DataModelHelper.GetDataModelRelationshipTypeNamesAsync(workspaceConnection)).Safe())
        {
          IDEGraphRelationshipType relationshipType = await QueuedTask.Run<IDEGraphRelationshipType>((System.Func<IDEGraphRelationshipType>) (() => DataModelHelper.GetRelationshipType(relationshipName, workspaceConnection)));
          // Properties come from a separate QueuedTask lookup by relationship name, awaited while
          // the object initializer is being evaluated.
          GraphQueryGenSchema.RelationshipType relationshipType1 = new GraphQueryGenSchema.RelationshipType()
          {
            Name = relationshipName,
            Role = Utilities.AiAssistantHelper.ConvertTypeRole(relationshipType.Role),
            FieldIndexes = Utilities.AiAssistantHelper.ConvertTypeIndexes(relationshipType.Indexes),
            Properties = Utilities.AiAssistantHelper.ConvertTypeProperties(await QueuedTask.Run<List<IGraphProperty>>((System.Func<List<IGraphProperty>>) (() => DataModelHelper.GetRelationshipPropertiesNameAndType(relationshipName, workspaceConnection)))),
            ObservedEndPoints = Utilities.AiAssistantHelper.ConvertTypeEndPoint(relationshipType.EndPoints)
          };
          relationshipTypes.Add(relationshipType1);
        }
      }
      string idPropertyNameAsync = await DataModelHelper.GetIdPropertyNameAsync(workspaceConnection);
      // The schema always uses a uniform property identifier, with the ID property name looked up
      // for the connection, and asks for the query to be explained.
      this.gqgr = new GraphQueryGenSchema.GraphQueryGenerationRequest()
      {
        SchemaInformation = (GraphQueryGenSchema.GraphQueryGenerationSchema) new GraphQueryGenSchema.ArcgisGraphSchema()
        {
          EntityTypes = entityTypes.ToArray(),
          RelationshipTypes = relationshipTypes.ToArray(),
          IdentifierInfo = new GraphQueryGenSchema.IdentifierInfo()
          {
            MappingInfo = (GraphQueryGenSchema.IdentifierMappingInfo) new GraphQueryGenSchema.UniformPropertyIdentifier()
            {
              IdentifierPropertyName = idPropertyNameAsync
            }
          }
        },
        ExplainQuery = true
      };
    }

    private static async System.Threading.Tasks.Task<GraphQueryGenSchema.EntityType> GetEntityType(
      CIMWorkspaceConnection dataConnection,
      IDEGraphEntityType entityType)
    {
      string name = entityType.Name;
      // A provenance-role type gets its properties through a lookup keyed only by the connection.
      // Every other role is looked up by its type name, with false passed as the third argument.
      List<IGraphProperty> graphPropertyList = await QueuedTask.Run<List<IGraphProperty>>((System.Func<List<IGraphProperty>>) (() => entityType.Role == esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeProvenance ? DataModelHelper.GetProvenancePropertiesNameAndType(dataConnection) : DataModelHelper.GetEntityPropertiesNameAndType(name, dataConnection, false)));
      GraphQueryGenSchema.EntityType entityT = new GraphQueryGenSchema.EntityType()
      {
        Name = entityType.Name,
        Role = Utilities.AiAssistantHelper.ConvertTypeRole(entityType.Role),
        FieldIndexes = Utilities.AiAssistantHelper.ConvertTypeIndexes(entityType.Indexes),
        Properties = Utilities.AiAssistantHelper.ConvertTypeProperties(graphPropertyList)
      };
      return entityT;
    }

    /// <summary>Create control for IA popup DataContext view, if any</summary>
    public System.Windows.FrameworkElement CreatePopupDataContextControl(
      KGAssistant.AIEnterpriseRequestContext context)
    {
      // No popup control is created; callers always receive null here.
      return (System.Windows.FrameworkElement) null;
    }

    /// <summary>
    /// Called by the IA module to get the chat request context, which contains the data context for the chat request.
    /// </summary>
    public System.Threading.Tasks.Task<KGAssistant.AIEnterpriseRequestContext> GetChatRequestContext(
      string request)
    {
      // Returns the stored request as it currently stands, without rebuilding it, so this may be
      // null before any selection. The request text argument is not used. SkillContext is set to
      // the selected connection's service URI, or null when nothing is selected.
      return System.Threading.Tasks.Task.FromResult<KGAssistant.AIEnterpriseRequestContext>(new KGAssistant.AIEnterpriseRequestContext(this.gqgr)
      {
        SkillContext = this.DataContext?.SelectedDataConnection?.ServiceURI
      });
    }

    /// <summary>
    /// Called by the IA module when a response has been received, but not yet displayed.
    /// </summary>
    public System.Threading.Tasks.Task<KGAssistant.AIResponseOverride> OnResponseReceived(
      KGAssistant.AIEnterpriseConversationItem enterpriseItem,
      CancelableProgressorSource progressorSource)
    {
      // A null item or a missing response produces no override.
      if (enterpriseItem == null || enterpriseItem.Response == null)
        return System.Threading.Tasks.Task.FromResult<KGAssistant.AIResponseOverride>((KGAssistant.AIResponseOverride) null);
      // Any other response gets the same single command id, whatever the response contains.
      return System.Threading.Tasks.Task.FromResult<KGAssistant.AIResponseOverride>(new KGAssistant.AIResponseOverride()
      {
        Commands = new List<string>()
        {
          "esri_knowledgeGraph_addToInvestigationQuery"
        }
      });
    }
  }
}
