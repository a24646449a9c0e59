using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Workflow
{
  /// <summary>
  /// Class for a project item of non-standard category types
  /// </summary>
  /// <seealso cref="ArcGIS.Desktop.Internal.Core.ProjectItem" />
  public sealed class WorkflowConnectionItem : ProjectItem
  {
    /// <summary>
    /// Items are built from item-index values by the container, not by outside code.
    /// </summary>
    internal WorkflowConnectionItem(ItemInfoValue iiv) : base(iiv) { }
  }

  /// <summary>
  /// Class for a project container of non-standard category types.
  /// </summary>
  /// <seealso cref="ArcGIS.Desktop.Internal.Core.ProjectItemContainer{WorkflowConnectionItem}" />
  public sealed class WorkflowConnectionContainer : ProjectItemContainer<WorkflowConnectionItem>
  {
    /// <summary>
    /// The category ID doubles as the type ID for the temporary item built when the project opens.
    /// </summary>
    private const string WorkflowConnectionCategoryID = "WorkflowConnection";

    /// <summary>
    /// Holds the token from the latest subscription. A later
    /// CreateItem call overwrites it.
    /// </summary>
    private ArcGIS.Core.Events.SubscriptionToken t;

    internal WorkflowConnectionContainer() : base(WorkflowConnectionCategoryID)
    {
    }

    /// <summary>
    /// This is called when a job connection is added to the project - careful about anything done
    /// with the project here as it is called within a project operation.
    /// Better to subscribe to ProjectOpenedEvent.
    /// </summary>
    public override Item CreateItem(string name, string path, string type, string data)
    {
      // If the resource is missing or is not an ImageSource, the 'as' cast gives null and the
      // notification shows no image.
      ImageSource imageSource = Application.Current.Resources["GenericWarning32"] as ImageSource;
      FrameworkApplication.AddNotification(new Notification()
      {
        Title = Resources.ClassicDeprecationTitle,
        Message = Resources.ClassicDeprecationMessage,
        ImageSource = imageSource,
        HelpTopic = "120005014"
      });

      // Workflow Manager Classic is no longer supported - we're going to try to remove any
      // connections that were added since it's fairly likely someone won't appreciate a new
      // category added automatically
      {
        // Removal waits until the project has opened, because this method runs inside a project
        // operation.
        ArcGIS.Core.Events.SubscriptionToken token = null;
        token = ArcGIS.Desktop.Core.Events.ProjectOpenedAsyncEvent.Subscribe(async (args) =>
        {
          // Any failure is swallowed so that opening the project never throws from here.
          try
          {
            // The item is rebuilt with the same name, path and category so that the project can
            // match and remove it. The Guid is new on every run.
            ItemInfoValue v = new ItemInfoValue()
            {
              guid = System.Guid.NewGuid().ToString(),
              name = name,
              typeID = WorkflowConnectionCategoryID,
              type = WorkflowConnectionCategoryID,
              catalogPath = path,
              isContainer = "false"
            };

            var tmpItem = ItemCacheFactory.Current.CreateCachedProjectItem(v, false) as WorkflowConnectionItem;

            // Project.Current may be null by then, in which case nothing is removed.
            await QueuedTask.Run(() => Project.Current?.RemoveItem(tmpItem));
          }
          catch
          {
            // don't want to throw on load
          }
          finally
          {
            // The handler reads the token only when it runs, after Subscribe has returned and
            // assigned it.
            if (token != null)
            {
              ArcGIS.Desktop.Core.Events.ProjectOpenedAsyncEvent.Unsubscribe(token);
            }
          }
        });
        t = token;
      }

      // This method always throws, so it never returns an item. Removal of the stored connection
      // happens later, in the handler above.
      throw new NotSupportedException("Workflow Manager Classic has been removed");
    }
  }
}
