/*
 * Renames a file-based knowledge graph project item and updates its data model when the matching
 * item is deleted from the project. A rename first asks the current project for the new item info,
 * then runs the management.Rename geoprocessing tool from the old catalog path to the new one. The
 * item's name, title and paths change only after the tool succeeds. The sync and async versions
 * follow the same steps, but the sync one blocks on the project lookup and on the tool task. The
 * constructor subscribes to delete events, so deleting an item with this item's Path queues a data
 * model update through QueuedTask.Run.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using Item = ArcGIS.Desktop.Core.Item;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed class FileKnowledgeGraphProjectItem : ProjectItemInfoCrawl, IProjectItemRename
  {
    public FileKnowledgeGraphProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      //subscribe to project item delete events
      ProjectItemDeletedEvent.Subscribe(OnProjectItemDeleted, false);
    }

    #region IProjectItemRename

    public bool CanRename
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Blocks on the project's async lookup through .Result. If the project is not an
    /// IInternalProject, the value stays null and the method throws. Any failure, thrown or not,
    /// reaches the caller as the same generic message.
    /// </summary>
    public ItemInfoValue PreviewRename(string newName)
    {
      ItemInfoValue? trialItemInfoValue = null;
      try
      {
        if (Project.Current is IInternalProject currentProject)
        {
          trialItemInfoValue = currentProject.TryNewProjectItemPathForFileBasedItemsAddCount(ItemInfoValue, newName, string.Empty).Result;
        }
        if (!trialItemInfoValue.HasValue)
          throw new Exception("unable to preview rename!");
        return trialItemInfoValue.Value;
      }
      catch (Exception)
      {
        throw new Exception("unable to preview rename!");
      }
    }

    /// <summary>
    /// Same as PreviewRename, but it awaits the lookup instead of blocking.
    /// </summary>
    public async Task<ItemInfoValue> PreviewRenameAsync(string newName)
    {
      ItemInfoValue? trialItemInfoValue = null;
      try
      {
        if (Project.Current is IInternalProject currentProject)
        {
          trialItemInfoValue = await currentProject.TryNewProjectItemPathForFileBasedItemsAddCount(ItemInfoValue, newName, string.Empty);
        }
        if (!trialItemInfoValue.HasValue)
          throw new Exception("unable to preview rename!");
        return trialItemInfoValue.Value;
      }
      catch (Exception)
      {
        throw new Exception("unable to preview rename!");
      }
    }

    /// <summary>
    /// A null, empty or whitespace name returns without doing anything or throwing.
    /// </summary>
    public void Rename(string newName)
    {
      if (string.IsNullOrWhiteSpace(newName))
      {
        return;
      }
      var newItemInfoValue = PreviewRename(newName);

      string oldPath = this.ItemInfoValue.catalogPath;
      // string.Equals below compares ordinally, so a case-only change still counts as a rename and
      // runs the tool.
      string newPath = newItemInfoValue.catalogPath;

      //If the name has not changed, return.
      if (string.Equals(oldPath, newPath)) 
        return;
      
      // The tool takes its two positional parameters as input path then output path.
      var parameters = new List<string>() { oldPath, newPath };

      var task = Geoprocessing.ExecuteToolAsync("management.Rename", parameters.ToArray(), null, null, null,
        GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
      //This is not good practice but we need to wait for the result below.
      task.Wait();
      var result = task.Result;
      // Both checks matter because a positive error code is treated as failure even when IsFailed
      // is false. Throwing here leaves Name, Title and the paths unchanged.
      if (result.IsFailed || result.ErrorCode > 0)
        throw new GPItemException(result);

      //Update the name
      Name = newItemInfoValue.name;
      //Update the Title
      Title = newItemInfoValue.title;
      //Update the Path
      Path = newItemInfoValue.catalogPath;
      // PhysicalPath gets the same catalog path as Path.
      PhysicalPath = newItemInfoValue.catalogPath;
    }


    public async Task RenameAsync(string newName)
    {
      if (string.IsNullOrWhiteSpace(newName))
      {
        return;
      }

      var newItemInfoValue = await PreviewRenameAsync(newName);

      var oldPath = this.ItemInfoValue.catalogPath;

      //If the name has not changed return.
      if (string.Equals(oldPath, newItemInfoValue.catalogPath))
        return;

      var parameters = new List<string>() { oldPath, newItemInfoValue.catalogPath };

      // Awaits the tool instead of blocking, but otherwise matches Rename.
      IGPResult result = await Geoprocessing.ExecuteToolAsync("management.Rename", parameters.ToArray(), null, null, null,
        GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
      if (result.IsFailed || result.ErrorCode > 0)
        throw new GPItemException(result);

      //Update the name
      Name = newItemInfoValue.name;
      //Update the Title
      Title = newItemInfoValue.title;
      //Update the Path
      Path = newItemInfoValue.catalogPath;
      PhysicalPath = newItemInfoValue.catalogPath;
    }

    #endregion IProjectItemRename

    /// <summary>
    /// Dereference the layer connection when the item is deleted
    /// </summary>
    private void OnProjectItemDeleted(ProjectItemDeletedEventArgs args)
    {
      // Only items with a path can match, and the match uses exact string equality with the
      // deleted item's path.
      if (!string.IsNullOrEmpty(Path))
      {
        if (Path == args.Item.Path)
        {
          //queue a task on the MCT
          QueuedTask.Run(() =>
          {
            // The service returns a workspace connection as XML for the deleted path, and that XML
            // is turned into a CIMWorkspaceConnection for the update. The update is not awaited,
            // so this catch only sees errors thrown before its task starts.
            try
            {
              //if we already deleted it (clicked Delete twice) we expect this to fail silently anyway
              DataModelHelper.DataModelUpdateAsync(XmlUtil.FromXml<CIMWorkspaceConnection>(KnowledgeGraphModule.KnowledgeGraphService.GetWorkspaceConnectionFromURIorPath(args.Item.Path)));
            }
            catch
            {

            }

          });
        }
      }
    }



  }
}
