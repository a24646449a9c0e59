/*
 * Exposes an assistant function that creates a new investigation with a unique name. It pages
 * through the user's online My Content items on the queued task until the item count stops
 * growing, then collects the names of knowledge graph service items. It appends a numeric suffix
 * until the name is free, configures a CreateKnowledgeGraphWizardModel, and runs service creation
 * on the UI thread under a progressor. Any exception is traced and turned into a generic failure
 * result.
 */
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [Description("Use to perform actions within a knowledge graph.")]
  internal class KnowledgeGraphAssistantExtension : AIAssistantExtension
  {
    [AIAssistantFunction]
    [Description("Create a new knowledge graph investigation.")]
    public static async Task<AIFunctionResult> CreateNewInvestigation()
    {
      try
      {
        OnlineUserContent onlineContent = new OnlineUserContent();
        BrowseConcerns concern = BrowseConcerns.Create(BrowseViewName.MyContent,
  BrowseViewDetail.Items, filter: null);
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => onlineContent.Fetch(concern));
        int currentCount = onlineContent.GetChildren().Length;
        bool fetchMore = true;
        // The loop ends once a FetchMore pass adds no children; a FetchMore that throws is only
        // traced, so it also ends the loop.
        while (fetchMore)
        {
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              onlineContent.FetchMore();
            }
            catch (System.Exception e)
            {
              Trace.WriteLine(e.Message);
            }
          });
          if (onlineContent.GetChildren().Length > currentCount)
          {
            currentCount = onlineContent.GetChildren().Length;
          }
          else
          {
            fetchMore = false;
          }
        }

        var itemNames = onlineContent.GetChildren().Where(y => string.Equals(y.TypeID, KnowledgeGraphConstants.KnowledgeGraphServiceTypeID)).Select(x => x.Name);

        var initialSuggestion = Properties.Resources.Investigation;
        var suffix = 0;
        var name = initialSuggestion;
        // itemNames is a lazy query that is re-run on each check. Example: if the base name and
        // base_1 both exist, suffix goes to 1 and then 2, giving base_2.
        while (itemNames.Contains(name))
        {
          suffix++;
          name = $"{initialSuggestion}_{suffix}";
        }

        CreateKnowledgeGraphWizardModel model = new CreateKnowledgeGraphWizardModel();
        await model.InitSharingOptions();
        model.KnowledgeGraphServiceName = name;
        model.InvestigationName = name;
        model.ArcGISManagedData = true;
        model.IsNewService = true;
        model.SupportsDocuments = true;
        model.SupportsSearch = true;

        // The progressor source is disposed when creation completes or throws.
        await ThreadHelper.RunOnUIThread(async () =>
        {
          using (ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource progSource = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Progressor_CreatingInvestigation))
          {
            await model.OnKnowledgeGraphCreateService(progSource.Progressor);
          }
        });

        // The chosen name is formatted into the success message.
        return new AIFunctionResult(string.Format(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_CreateInvestigationSuccess, name));
      }
      catch (System.Exception e)
      {
        Trace.WriteLine(e.Message);
      }

      return new AIFunctionError(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.AI_ErrorMessage_CreateInvestigationFail, "");
    }
  }
}
