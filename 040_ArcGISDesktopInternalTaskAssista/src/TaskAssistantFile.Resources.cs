using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The resources of a task file (the maps, layers, tables, layouts and tools its steps use) and the changes the
  /// designer makes to them across all of the file's tasks, those in groups first.
  /// </summary>
  internal partial class TaskAssistantFile
  {
    /// <summary>The file's resources as last gathered by GetResources.</summary>
    internal List<ResourceItemViewModel> ResourceItems { get; private set; } = new List<ResourceItemViewModel>();

    private IEnumerable<TaskAssistantTask> AllTasks => TaskGroups.SelectMany(group => group.Tasks).Concat(Tasks).ToList();

    /// <summary>Gathers the resources of all tasks into ResourceItems (each once); without refresh a list already gathered is kept.</summary>
    internal async Task GetResources(bool refresh)
    {
      if (!refresh && ResourceItems.Count > 0)
        return;
      var found = new List<ResourceItemViewModel>();
      foreach (var task in AllTasks)
      {
        foreach (var resource in await task.GetResources(found))
        {
          var existing = found.FirstOrDefault(r => r.ResourceType == resource.ResourceType && r.Uri == resource.Uri);
          if (existing == null)
            found.Add(resource);
          else if (resource.IsBroken)
            existing.IsBroken = true;
        }
      }
      ResourceItems = found;
    }

    internal void ChangeResource(string oldKey, string newKey, bool layersTablesOnly)
    {
      foreach (var task in AllTasks)
        task.ChangeResource(oldKey, newKey, layersTablesOnly);
    }

    internal async Task ChangeGPResource(string oldKey, string oldToolName, string newKey, string newToolName, string newToolType)
    {
      foreach (var task in AllTasks)
        await task.ChangeGPResource(oldKey, oldToolName, newKey, newToolName, newToolType);
    }

    internal async Task RemoveResource(ResourceItemViewModel resource)
    {
      foreach (var task in AllTasks)
        await task.RemoveResource(resource);
    }

    internal void ChangeNamedSelectionSet(string oldSelSet, string newSelSet)
    {
      foreach (var task in AllTasks)
        task.ChangeNamedSelectionSet(oldSelSet, newSelSet);
    }

    /// <summary>Puts back the steps and palettes of every task as the copy of the file (taken before a change) has them.</summary>
    internal void RestoreSteps(TaskAssistantFile copy)
    {
      if (copy == null)
        return;
      foreach (var (task, copiedTask) in AllTasks.Zip(copy.AllTasks))
      {
        foreach (var (item, copiedItem) in task.Items.Zip(copiedTask.Items))
          item.PopulateFrom(copiedItem);
      }
    }

    /// <summary>A copy of the file: its properties and its groups and tasks read again from what it writes.</summary>
    public override object Clone()
    {
      return new TaskAssistantFile(null, AsXDocument())
      {
        Guid = Guid, Title = Title, Author = Author, Description = Description, ArcGISVersion = ArcGISVersion, TaskFileVersion = TaskFileVersion
      };
    }
  }
}
