/*
 * Represents one task: a name, a description, an identifier, visible and restore flags, and an
 * ordered list of steps and palettes. It is built either from a name or from a "task" XML element,
 * and AsXElement writes it back in the same shape. Each time a list is created, a handler is
 * hooked so that any change to it raises a property change for "Items". Resource, named selection
 * set and GP tool changes are passed on to each child item in order. Validate appends warnings and
 * errors for the task and its items to lists owned by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{

  /// <summary>
  /// A task has a unique identifier, a name and a description. 
  /// </summary>
  internal class TaskAssistantTask : TaskAssistantXMLObject, IDisposable
  {
    private string _name;
    private string _description;
    private Guid _guid;
    /// <summary>
    /// Null means the flag was never set; the Visible getter reads null as true.
    /// </summary>
    private bool? _visible;
    /// <summary>
    /// Null means unset; the getter reads null as true, but the XML constructor stores false when
    /// the attribute is missing.
    /// </summary>
    private bool? _restoreState;
    private ObservableCollectionEx<TaskAssistantBaseItem> _items;

    public String Name
    {
      get { return _name; }
      set
      {
        SetProperty(ref _name, value, "Name");  
      }

    }

    public String Description
    {
      get { return _description; }
      set
      {
        SetProperty(ref _description, value, "Description");
      }

    }
    public Guid GUID
    {
      get { return _guid; }  
    }
    public Boolean Visible
    {
      get { return _visible ?? true; }
      set
      {
        SetProperty(ref _visible, value, "Visible");
      }

    }
    public Boolean RestoreState
    {
      // A task loaded from XML without a restoreState value reads false here, while one built by
      // name, or from a null element, reads true.
      get { return _restoreState ?? true; }
      set 
      {
        SetProperty(ref _restoreState, value, "RestoreState");
      }
    }

    public ObservableCollectionEx<TaskAssistantBaseItem> Items
    {
      get { return _items; }
    }

    /// <summary>
    /// Shared first step of both constructors: the guid stays Guid.Empty and both flags stay null
    /// until the calling constructor fills them.
    /// </summary>
    private TaskAssistantTask()
    {
      _name = "";
      _description = "";
      _items = new ObservableCollectionEx<TaskAssistantBaseItem>();
      _items.CollectionChanged += _items_CollectionChanged;
    }
    /// <summary>
    /// creates a new visible task with a new guid
    /// </summary>
    /// <param name="name">name of the task</param>
    internal TaskAssistantTask(string name)
      : this()
    {
      _name = name;
      _visible = true;
      _restoreState = true;
      _guid = TaskUtil.NewGuid;
    }
    internal TaskAssistantTask(XElement p)
    : this()
    {
      // A null element yields a task with an empty name and description, Guid.Empty, and both
      // flags reading true.
      if (p == null)
        return;

      _name = ReadString(p, "name");
      _description = ReadString(p, "description");
      // A missing or unparseable guid falls to Guid.Empty, and the check below then gives the task
      // a new guid.
      _guid = TaskUtil.ParseGuid(ReadString(p, "guid")) ?? Guid.Empty;
      _visible = ReadBoolean(p, "visible");
      _restoreState = ReadBoolean(p, "restoreState") ?? false;
      if (_guid == Guid.Empty)
        _guid = TaskUtil.NewGuid;

      if (p.Elements("step") != null || p.Elements("palette") != null)
      {
        // Unhooks the list made by the private constructor before replacing it, so the discarded
        // collection no longer raises "Items" changes for this task.
        if (_items != null)
          _items.CollectionChanged -= _items_CollectionChanged;
        _items = null;
        // Only direct children named "step" or "palette" are kept, in document order; "step"
        // builds a TaskAssistantStep and "palette" a TaskAssistantPalette, while other children
        // such as name or description elements are ignored.
        _items = new ObservableCollectionEx<TaskAssistantBaseItem>(
            p.Elements().Where(step => step.Name == "step" || step.Name == "palette")
              .Select(step => step.Name != "step" ? new TaskAssistantPalette(step) : (TaskAssistantBaseItem)new TaskAssistantStep(step)));

        _items.CollectionChanged += _items_CollectionChanged;
      }
    }
    /// <summary>
    /// clone the task utilizing the AsXELement and the standard XElemet constructor
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // Round-tripping through XML rebuilds the items from their own XML. RestoreState is written
      // explicitly, so the copy keeps its value rather than taking the false default.
      TaskAssistantTask task = new TaskAssistantTask(this.AsXElement());
      task._guid = TaskUtil.NewGuid; //to avoid the duplicate guid messages
      return task;

    }
    /// <summary>
    /// this clone will only copy the Name,Description,Visible,RestoreState properties
    /// </summary>
    /// <returns>a task filled in with properties, but NOT Steps</returns>
    public TaskAssistantTask CloneProperties()
    {
      // Going through the name constructor gives the copy a new guid and an empty item list.
      TaskAssistantTask task = new TaskAssistantTask(Name) { Description = Description, Visible = Visible, RestoreState = RestoreState };
      return task;
    }

    #region IDisposable

    /// <summary>
    /// Responsible for cleaning up any consumed resources while the 
    /// parent add-in item is being removed before reloaded
    /// </summary>
    /// <remarks>Overrides should call base first</remarks>
    public virtual void Dispose()
    {
      // After this runs, Items returns null, so methods that enumerate Items must not be called on
      // a disposed task.
      if (_items != null)
      {
        // Clearing before unhooking lets current listeners receive one final "Items" change for
        // the reset.
        _items.Clear();
        _items.CollectionChanged -= _items_CollectionChanged;
        _items = null;
      }
    }
    #endregion
    /// <summary>
    /// persists the entire task and children steps / parameters
    /// </summary>
    /// <returns></returns>
    public XElement AsXElement()
    {
      // Every attribute is always written, and the flags are written through their getters, so an
      // unset flag is saved as true. Items are saved in list order as child elements, which the
      // XML constructor reads back.
      return new XElement("task", new XAttribute("name", Name), 
                                    new XAttribute("guid", GUID), 
                                    new XAttribute("visible", Visible),
                                    new XAttribute("restoreState", RestoreState),
                                    new XAttribute("description", Description),
                                      Items.ToList().Select(item => item.AsXElement()));
    }

    private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      NotifyPropertyChanged("Items");
    }

    /// <summary>
    /// rearranges the step order
    /// </summary>
    internal void MoveStep(int index, int newIndex, bool doDec)
    {
      // Removing first shifts every later position down by one. With doDec set, a target beyond
      // the next slot is reduced to make up for the shift. Example: [A,B,C,D,E], moving index 1 to
      // 4: B is removed giving [A,C,D,E], newIndex becomes 3, and the insert gives [A,C,D,B,E], so
      // B lands just before the item that was at 4. An index outside the list throws.
      TaskAssistantBaseItem itemToMove = _items[index];
       _items.RemoveAt(index);
      if (newIndex > index + 1 & doDec)
        --newIndex;

      // A target equal to or past the shortened count appends at the end.
      if (newIndex <= _items.Count - 1)
        _items.Insert(newIndex, itemToMove);
      else
        _items.Add(itemToMove);
    }
    internal override PropertyInfo GetProperty(ItemProperty prop)
    {

      String propName = "";
      switch (prop)
      {
        case ItemProperty.TaskName:
          propName = "Name"; break;
        case ItemProperty.TaskDesc:
          propName = "Description"; break;
        // The designer's hidden setting maps onto the Visible property.
        case ItemProperty.TaskHidden:
          propName = "Visible"; break;
        case ItemProperty.TaskRestore:
          propName = "RestoreState"; break;

      }
      // Any other ItemProperty value leaves propName empty and returns null, like the base class.
      if (!String.IsNullOrEmpty(propName))
        return this.GetType().GetProperty(propName);
      return null;
    }

    #region Private Fields and Methods on TaskAssistantTask

    /// <summary>
    /// Responsible for changing named selection set references in child Steps.
    /// </summary>
    /// <param name="oldSelSet">Old named Selection Set name</param>
    /// <param name="newSelSet">New named Selection Set name</param>
    internal void ChangeNamedSelectionSet(string oldSelSet, string newSelSet)
    {
      // The loop runs over a ToList copy, so changes to Items made during the calls do not break
      // the enumeration.
      foreach (TaskAssistantBaseItem item in Items.ToList())
      {
        item.ChangeNamedSelectionSet(oldSelSet, newSelSet);
      }
    }

    internal void ChangeResource(string oldKey, string newKey, Boolean layersTablesOnly)
    {
      foreach (TaskAssistantBaseItem item in Items.ToList())
        item.ChangeResource(oldKey, newKey, layersTablesOnly);
    }
    internal async Task ChangeGPResource(string oldKey,string oldToolName, string newKey, string newToolName, string newToolType)
    {
      // Items are processed one at a time; each await finishes before the next item starts.
      foreach (TaskAssistantBaseItem item in Items.ToList())
        await item.ChangeGPResource(oldKey, oldToolName, newKey, newToolName,newToolType);
    }
    internal async Task RemoveResource(ResourceItemViewModel resource)
    {
      foreach (TaskAssistantBaseItem item in Items.ToList())
        await item.RemoveResource(resource);
    }

    internal async Task<List<ResourceItemViewModel>> GetResources(List<ResourceItemViewModel> foundResources)
    {
      // Assumes that foundResources contains resources already found in prior tasks or steps.
      // Gets the resource in the current step and only adds any new resources discovered i.e. resources are not repeated in the output list
      List<ResourceItemViewModel> resources = new List<ResourceItemViewModel>();
      foreach (TaskAssistantBaseItem item in Items.ToList())
      {
        // Entries with the same ResourceType and Uri are merged into one, and broken wins.
        // Example: one step returns a map as valid and a later step returns the same map as
        // broken; the single kept entry ends up with IsBroken set to true.
        foreach (ResourceItemViewModel resource in await item.GetResources(foundResources))
        {
          ResourceItemViewModel existing = resources.FirstOrDefault(res => res.ResourceType == resource.ResourceType && res.Uri == resource.Uri);
          if (existing != null) // Resource has already been added to the list check if its IsBroken state is correct or not
          {
            if (!existing.IsBroken && resource.IsBroken) // Mark existing as broken if found in new resource and not in existing one
              existing.IsBroken = true;
          }
          else
            resources.Add(resource);
        }
      }
      // The result holds only resources reported by this task's items; foundResources is only
      // passed on to each item's lookup.
      return resources;
    }

    internal async Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets, TaskAssistantGroup parent, List<ResourceItemViewModel> resourceItems)
    {
      #region Validate Name and Description on the Task itself

      // An empty name and the default new-task name get separate warnings. When the task sits in a
      // group, the message also includes the group's name.
      if (String.IsNullOrEmpty(Name))
      {
        if (parent == null)
          validationItems.Add(new ValidationItemViewModel(ValidateResultsViewRes.TaskMissingName, ValidationItemType.Warning, ValidateResultsViewRes.TaskMissingName_Fix, this));
        else
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithGroupMissingName, parent.Name), ValidationItemType.Warning,
                                                          ValidateResultsViewRes.TaskWithGroupMissingName_Fix, this));
      }
      else if (Name == TaskAssistantViewRes.NewTaskName)
      {
        if (parent == null)
          validationItems.Add(new ValidationItemViewModel(ValidateResultsViewRes.TaskDefaultName, ValidationItemType.Warning, ValidateResultsViewRes.TaskDefaultName_Fix, this));
        else
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithGroupDefaultName, parent.Name), ValidationItemType.Warning,
                                                          ValidateResultsViewRes.TaskWithGroupDefaultName_Fix, this));
      }
      // Checked independently of the name, so a task can get both a name warning and a description
      // warning.
      if (String.IsNullOrEmpty(Description))
      {
        if (parent == null)
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskMissingDescription, Name),
                                                          ValidationItemType.Warning, ValidateResultsViewRes.TaskMissingDescription_Fix, this));
        else
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithGroupMissingDescription, Name, parent.Name), ValidationItemType.Warning,
                                                          ValidateResultsViewRes.TaskWithGroupMissingDescription_Fix, this));
      }

      #endregion

      // A copy of the list is taken, so the checks below run over a fixed set of items.
      List<TaskAssistantBaseItem> items = TaskUtil.Safe(Items).ToList();

      // Hidden tasks with no items are not warned about.
      if (Visible && items.Count == 0)
        validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithNoSteps, Name), ValidationItemType.Warning,
                                                        ValidateResultsViewRes.TaskWithNoSteps_Fix, this));

      // These flags keep each kind of broken-resource error to at most one per task, even when
      // several items contain broken resources.
      bool invalidMapsMsgAdded = false;
      bool invalidLayoutMsgAdded = false;
      bool invalidLayersMsgAdded = false;
      foreach (TaskAssistantBaseItem item in items)
      {
        var stepResources = await item.GetResources(resourceItems);
        // Each item is checked with this task and its group, and adds its own entries to the same
        // shared lists.
        await item.Validate(validationItems, validationSets, this, parent, stepResources);

        // validationSets gathers named selection set names across all tasks validated with the
        // same list, without duplicates.
        foreach (string namedSetName in item.GetNamedSelectionSets())
        {
          if (!validationSets.Contains(namedSetName))
            validationSets.Add(namedSetName);
        }

        if (stepResources.FirstOrDefault(res => res.ResourceType == ParameterType.Map && res.IsBroken) != null && !invalidMapsMsgAdded)
        {
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithInvalidMaps, Name),
                                                      ValidationItemType.Error, ValidateResultsViewRes.TaskWithInvalidMaps_Fix));
          invalidMapsMsgAdded = true;
        }

        if (stepResources.FirstOrDefault(res => res.ResourceType == ParameterType.Layout && res.IsBroken) != null && !invalidLayoutMsgAdded)
        {
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithInvalidLayouts, Name),
                                                      ValidationItemType.Error, ValidateResultsViewRes.TaskWithInvalidLayouts_Fix));
          invalidLayoutMsgAdded = true;
        }

        // No broken layer or table error is added once a map error has been added for this task,
        // whether it came from this item or an earlier one.
        if (!invalidMapsMsgAdded && stepResources.FirstOrDefault(res => (res.ResourceType == ParameterType.Layer || res.ResourceType == ParameterType.StandaloneTable) && res.IsBroken) != null && !invalidLayersMsgAdded)
        {
          validationItems.Add(new ValidationItemViewModel(string.Format(ValidateResultsViewRes.TaskWithInvalidLayers, Name),
                                                          ValidationItemType.Error, ValidateResultsViewRes.TaskWithInvalidLayers_Fix));
          invalidLayersMsgAdded = true;
        }
      }
    }

    #endregion
  }
}
