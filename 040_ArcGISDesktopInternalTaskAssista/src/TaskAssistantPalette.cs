/*
 * Holds one palette of task steps: its name, tooltip and optional flag, plus an observable list of
 * steps, and converts it to and from a "palette" XML element. Clone and PopulateFrom(item) both go
 * through AsXElement and the XML constructor, so XML is the round-trip format for copying. Every
 * change to the step list is relayed as an "Items" property change through a handler, which must
 * be detached whenever the collection is replaced or disposed. Resource, selection-set,
 * attribute-set and validation calls are passed to each step in list order, and this palette
 * merges or collects the results.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal class TaskAssistantPalette : TaskAssistantBaseItem, IDisposable
  {
    #region Private Members

    private string _name = null;
    private string _tooltip = null;
    /// <summary>
    /// Null means no "optional" attribute is written; the name constructor sets false, and reading
    /// XML passes false as the default.
    /// </summary>
    private bool? _optional = null;

    private ObservableCollectionEx<TaskAssistantStep> _items = new ObservableCollectionEx<TaskAssistantStep>();

    #endregion Private Members

    #region Constructors

    /// <summary>
    /// Every public constructor chains here; name and tooltip start empty rather than null because
    /// XAttribute rejects null values in AsXElement, and the step collection is wired to raise
    /// Items changes.
    /// </summary>
    private TaskAssistantPalette() : base()
    {
      _name = "";
      _tooltip = "";

      _items = new ObservableCollectionEx<TaskAssistantStep>();
      _items.CollectionChanged += _items_CollectionChanged;
    }

    /// <summary>
    /// Used for a new palette; Optional is set to false, so the attribute is always written for it.
    /// </summary>
    internal TaskAssistantPalette(string name) : this()
    {
      _name = name;
      _optional = false;
    }

    public TaskAssistantPalette(XElement p) : this()
    {
      PopulateFrom(p);
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Deep copy: serializing to XML and parsing it back recreates every step through its own XML
    /// constructor instead of sharing step instances.
    /// </summary>
    public override object Clone()
    {
      TaskAssistantPalette newItem = new TaskAssistantPalette(AsXElement());
      return newItem;
    }

    /// <summary>
    /// Copies only name, tooltip and optional flag; the copy starts with an empty step list.
    /// </summary>
    public TaskAssistantPalette CloneProperties()
    {
      TaskAssistantPalette newItem = new TaskAssistantPalette()
      {
        Name = this.Name,
        Tooltip = this.Tooltip,
        Optional = this.Optional
      };

      return newItem;
    }

    /// <summary>
    /// Detaches the handler and nulls the list after clearing; the null check makes a second call
    /// do nothing. Afterwards Items returns null.
    /// </summary>
    public virtual void Dispose()
    {
      if (_items != null)
      {
        _items.Clear();
        _items.CollectionChanged -= _items_CollectionChanged;
        _items = null;
      }
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Any add, remove, move or reset is reported as a change of the Items property, so bindings on
    /// Items refresh.
    /// </summary>
    private void _items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      NotifyPropertyChanged("Items");
    }

    #endregion Private Methods

    #region Protected Methods

    /// <summary>
    /// Name and tooltip are always written and optional only when it has a value, followed by one
    /// child per step in list order. For example, two steps and a null Optional give a palette
    /// element with two step children and no optional attribute.
    /// </summary>
    public override XElement AsXElement()
    {
      XElement p = new XElement("palette",
                   new XAttribute("name", Name),
                   new XAttribute("tooltip", Tooltip));

      if (Optional.HasValue)
        p.Add(new XAttribute("optional", Optional));

      if (_items.Count > 0)
        p.Add(_items.Select(step => step.AsXElement()));

      return p;
    }

    /// <summary>
    /// Copies another palette by round-tripping its XML through the private PopulateFrom; any other
    /// item type is ignored.
    /// </summary>
    internal override void PopulateFrom(TaskAssistantBaseItem item)
    {
      TaskAssistantPalette palette = item as TaskAssistantPalette;
      if (palette == null)
        return;

      this.PopulateFrom(palette.AsXElement());
    }

    #endregion Protected Methods

    #region More Private Methods

    private void PopulateFrom(XElement p)
    {
      // A null element leaves the values set by the private constructor.
      if (p == null)
        return;

      _name = this.ReadString(p, "name");
      _tooltip = this.ReadString(p, "tooltip");
      _optional = this.ReadNonNullBoolean(p, "optional", false);

      // Element returns only the first match and serves as a presence test; Elements below
      // collects all step children.
      XElement steps = p.Element("step");
      if (steps != null)
      {
        if (_items != null)
        {
          // The handler has to move to the new collection, or the old instance would keep calling
          // back into this palette.
          _items.CollectionChanged -= this._items_CollectionChanged;
        }
        _items = null;
        _items = new ObservableCollectionEx<TaskAssistantStep>(p.Elements("step").Select(element => new TaskAssistantStep(element)));
        _items.CollectionChanged += _items_CollectionChanged;
        // Replacing the instance raises no CollectionChanged, so Items is announced by hand.
        NotifyPropertyChanged("Items");
      }
      else
      {
        _items.Clear(); // keeps the bindings working
      }
    }

    #endregion More Private Methods

    #region Public Properties

    public string Name
    {
      get { return _name; }
      set { this.SetProperty(ref _name, value, "Name"); }
    }

    public string Tooltip
    {
      get { return _tooltip; }
      set { this.SetProperty(ref _tooltip, value, "Tooltip"); }
    }

    public bool? Optional
    {
      get { return _optional; }
      set { this.SetProperty(ref _optional, value, "Optional"); }
    }

    /// <summary>
    /// Read-only reference, but PopulateFrom may swap the instance, which is signalled by an Items
    /// change.
    /// </summary>
    public ObservableCollectionEx<TaskAssistantStep> Items
    {
      get { return _items; }
    }

    #endregion Public Properties

    #region Explorer-like functionality

    /// <summary>
    /// Removes the step at index and reinserts it; index must be in range. With doDec, a target
    /// more than one place after the source is reduced by one to allow for the removal. For
    /// example, with 5 steps MoveStep(1, 4, true) removes index 1, adjusts 4 to 3 and inserts at 3
    /// of the 4 left. Targets past the end of the shortened list append.
    /// </summary>
    internal void MoveStep(int index, int newIndex, bool doDec)
    {
      TaskAssistantBaseItem item = _items[index];
      _items.RemoveAt(index);

      if (newIndex > (index + 1) && doDec)
      {
        newIndex--;
      }

      if (newIndex <= _items.Count - 1)
      {
        _items.Insert(newIndex, item as TaskAssistantStep);
      }
      else
      {
        _items.Add(item as TaskAssistantStep);
      }
    }

    #endregion Explorer-like functionality

    #region Copy Paste support

    /// <summary>
    /// Maps the three palette properties to reflection info by property name; any other
    /// ItemProperty returns null.
    /// </summary>
    internal override System.Reflection.PropertyInfo GetProperty(ItemProperty prop)
    {
      string value = "";
      switch (prop)
      {
        case ItemProperty.PaletteName:
          value = "Name";
          break;
        case ItemProperty.PaletteTooltip:
          value = "Tooltip";
          break;
        case ItemProperty.PaletteOptional:
          value = "Optional";
          break;
      }
      if (string.IsNullOrEmpty(value))
        return null;
      else
        return this.GetType().GetProperty(value);
    }

    #endregion

    /// <summary>
    /// Unions the names from all steps, keeping first-seen order and dropping duplicates; each
    /// Contains check scans the list linearly.
    /// </summary>
    internal override IList<string> GetNamedSelectionSets()
    {
      List<string> allSelSets = new List<string>();
      foreach (TaskAssistantStep step in Items)
      {
        foreach (string selSet in step.GetNamedSelectionSets())
        {
          if (!allSelSets.Contains(selSet))
            allSelSets.Add(selSet);
        }
      }
      return allSelSets;
    }

    /// <summary>
    /// Every step gets the rename, whether or not it uses the old name.
    /// </summary>
    internal override void ChangeNamedSelectionSet(string oldSelSet, string newSelSet)
    {
      foreach (TaskAssistantStep step in Items)
      {
        step.ChangeNamedSelectionSet(oldSelSet, newSelSet);
      }
    }

    /// <summary>
    /// Same first-seen, duplicate-free union as for selection sets.
    /// </summary>
    internal override IList<string> GetNamedAttributeSets()
    {
      List<string> allAttrSets = new List<string>();
      foreach (TaskAssistantStep step in Items)
      {
        foreach (string attrSet in step.GetNamedAttributeSets())
        {
          if (!allAttrSets.Contains(attrSet))
            allAttrSets.Add(attrSet);
        }
      }
      return allAttrSets;
    }

    /// <summary>
    /// Concatenates each step's resources, awaited one after another; duplicates across steps are
    /// kept, and the same foundResources list goes to every step.
    /// </summary>
    internal override async Task<List<ResourceItemViewModel>> GetResources(List<ResourceItemViewModel> foundResources)
    {
      List<ResourceItemViewModel> resources = new List<ResourceItemViewModel>();
      foreach (var item in this.Items)
      {
        List<ResourceItemViewModel> itemResources = await item.GetResources(foundResources);
        resources.AddRange(itemResources);
      }
      return resources;
    }

    internal override void ChangeResource(string oldKey, string newKey, bool layersTablesOnly)
    {
      foreach (var item in this.Items)
      {
        item.ChangeResource(oldKey, newKey, layersTablesOnly);
      }
    }

    /// <summary>
    /// Steps are updated one at a time, each awaited before the next starts.
    /// </summary>
    internal override async Task ChangeGPResource(string oldKey, string oldToolName, string newKey, string newToolName, string newToolType)
    {
      foreach (var item in this.Items)
      {
        await item.ChangeGPResource(oldKey, oldToolName, newKey, newToolName, newToolType);
      }
    }

    internal override async Task RemoveResource(ResourceItemViewModel resource)
    {
      foreach (var item in this.Items)
      {
        await item.RemoveResource(resource);
      }
    }

    /// <summary>
    /// Warns on a missing name or the default new-palette name, including the group name when a
    /// grandparent is given, and on zero or exactly one step. It then validates each step with this
    /// palette as parent and the task as grandparent. The name warnings read taskParent.Name, so
    /// parent is expected to be a TaskAssistantTask.
    /// </summary>
    internal override async Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent, List<ResourceItemViewModel> resourceItems)
    {
      TaskAssistantTask taskParent = parent as TaskAssistantTask;
      TaskAssistantGroup groupParent = gParent as TaskAssistantGroup;

      if (string.IsNullOrEmpty(Name))
      {
        validationItems.Add(new ValidationItemViewModel(string.Format(LocalResources.ValidateResultsViewRes.PaletteMissingName, taskParent.Name),
                                                        ValidationItemType.Warning,
                                                        LocalResources.ValidateResultsViewRes.PaletteMissingName_Fix,
                                                        this,
                                                        parent));
      }
      else if (Name == LocalResources.TaskAssistantViewRes.NewPaletteName)
      {
        if (gParent == null)
        {
          validationItems.Add(new ValidationItemViewModel(string.Format(LocalResources.ValidateResultsViewRes.PaletteDefaultName, taskParent.Name),
                                                          ValidationItemType.Warning,
                                                          LocalResources.ValidateResultsViewRes.PaletteDefaultName_Fix,
                                                          this,
                                                          parent));
        }
        else
        {
          validationItems.Add(new ValidationItemViewModel(string.Format(LocalResources.ValidateResultsViewRes.PaletteWithGroupDefaultName, taskParent.Name, groupParent.Name),
                                                          ValidationItemType.Warning,
                                                          LocalResources.ValidateResultsViewRes.PaletteWithGroupDefaultName_Fix,
                                                          this,
                                                          parent));
        }
      }

      if (Items.Count == 0)
      {
        validationItems.Add(new ValidationItemViewModel(string.Format(LocalResources.ValidateResultsViewRes.PaletteWithNoSteps, Name),
                                                        ValidationItemType.Warning,
                                                        LocalResources.ValidateResultsViewRes.PaletteWithNoSteps_Fix,
                                                        this,
                                                        parent));
      }
      else if (Items.Count == 1)
      {
        validationItems.Add(new ValidationItemViewModel(string.Format(LocalResources.ValidateResultsViewRes.PaletteWithOneStep, Name),
                                                        ValidationItemType.Warning,
                                                        LocalResources.ValidateResultsViewRes.PaletteWithOneStep_Fix,
                                                        this,
                                                        parent));
      }

      // Each step's resources are first looked up against resourceItems, so the step validates
      // against its own subset.
      foreach (var item in Items)
      {
        List<ResourceItemViewModel> itemResources = await item.GetResources(resourceItems);
        await item.Validate(validationItems, validationSets, this, parent, itemResources);
      }
    }

    internal override void ResetExecuteErrors()
    {
      foreach (var step in Items)
      {
        step.ResetExecuteErrors();
      }
    }
  }
}
