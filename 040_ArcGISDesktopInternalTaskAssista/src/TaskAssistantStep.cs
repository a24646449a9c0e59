using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// One step of a task, round-tripped through the "step" XML element. The step's name, tooltip,
  /// descriptions and behavior are read here; the step's other child elements are kept as read and
  /// written back unchanged.
  /// </summary>
  internal partial class TaskAssistantStep : TaskAssistantBaseItem
  {
    private string _name = "";
    private string _tooltip = "";
    private string _upperDescription = "";
    private string _lowerDescription = "";
    private Guid _guid;
    private StepVisibility _visible;
    private bool? _optional;
    private bool? _autoRun;
    private bool? _autoProceed;
    private List<XElement> _otherElements = new List<XElement>();

    private static readonly string[] _keys = { "name", "guid", "tooltip", "visible", "optional", "autoRun", "autoProceed", "upperDescription", "lowerDescription" };

    internal TaskAssistantStep(string name)
    {
      _name = name;
      _guid = TaskUtil.NewGuid;
      _visible = true;
      _optional = false;
    }

    public TaskAssistantStep(XElement p)
    {
      PopulateFrom(p);
    }

    private void PopulateFrom(XElement p)
    {
      if (p == null)
        return;
      _name = ReadString(p, "name");
      _tooltip = ReadString(p, "tooltip");
      _upperDescription = ReadString(p, "upperDescription");
      _lowerDescription = ReadString(p, "lowerDescription");
      _guid = TaskUtil.ParseGuid(ReadString(p, "guid")) ?? TaskUtil.NewGuid;
      _visible = ReadBoolean(p, "visible");
      _optional = ReadNonNullBoolean(p, "optional");
      _autoRun = ReadNonNullBoolean(p, "autoRun");
      _autoProceed = ReadNonNullBoolean(p, "autoProceed");
      _otherElements = p.Elements().Where(el => !_keys.Contains(el.Name.LocalName) && !_actionKeys.Contains(el.Name.LocalName)).Select(el => new XElement(el)).ToList();
      ReadActions(p);
      ReadViews(p);
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, "Name"); }
    }

    public string Tooltip
    {
      get { return _tooltip; }
      set { SetProperty(ref _tooltip, value, "Tooltip"); }
    }

    public string UpperDescription
    {
      get { return _upperDescription; }
      set { SetProperty(ref _upperDescription, value, "UpperDescription"); }
    }

    public string LowerDescription
    {
      get { return _lowerDescription; }
      set { SetProperty(ref _lowerDescription, value, "LowerDescription"); }
    }

    public Guid GUID => _guid;

    /// <summary>
    /// A step with no visible value reads as visible.
    /// </summary>
    public StepVisibility Visible
    {
      get { return _visible; }
      set { SetProperty(ref _visible, value, "Visible"); }
    }

    public bool? Optional
    {
      get { return _optional; }
      set { SetProperty(ref _optional, value, "Optional"); }
    }

    public bool? AutoRun
    {
      get { return _autoRun; }
      set { SetProperty(ref _autoRun, value, "AutoRun"); }
    }

    public bool? AutoProceed
    {
      get { return _autoProceed; }
      set { SetProperty(ref _autoProceed, value, "AutoProceed"); }
    }

    /// <summary>The error of the step's last run; a command that was not enabled or a tool run that failed is marked as such.</summary>
    internal string ErrorMessage { get; set; }
    internal bool CommandEnabledError { get; set; }
    internal bool CommandGPRunError { get; set; }

    internal void ClearErrors()
    {
      ErrorMessage = null;
      CommandEnabledError = false;
      CommandGPRunError = false;
    }

    public override object Clone()
    {
      TaskAssistantStep step = new TaskAssistantStep(AsXElement());
      step._guid = TaskUtil.NewGuid;
      return step;
    }

    public override XElement AsXElement()
    {
      XElement p = new XElement("step",
                   new XAttribute("name", Name),
                   new XAttribute("guid", GUID),
                   new XAttribute("tooltip", Tooltip),
                   new XAttribute("visible", Visible),
                   new XAttribute("autoRun", AutoRun ?? false),
                   new XAttribute("autoProceed", AutoProceed ?? false));
      if (Optional.HasValue)
        p.Add(new XAttribute("optional", Optional));
      p.Add(new XElement("upperDescription", UpperDescription), new XElement("lowerDescription", LowerDescription));
      p.Add(ActionElements());
      p.Add(ViewElements());
      p.Add(_otherElements.Select(el => new XElement(el)));
      return p;
    }

    internal override PropertyInfo GetProperty(ItemProperty prop)
    {
      string propName = "";
      switch (prop)
      {
        case ItemProperty.StepName:
          propName = "Name"; break;
        case ItemProperty.StepTooltip:
          propName = "Tooltip"; break;
        case ItemProperty.StepHidden:
          propName = "Visible"; break;
        case ItemProperty.StepOptional:
          propName = "Optional"; break;
        case ItemProperty.StepUpperDesc:
          propName = "UpperDescription"; break;
        case ItemProperty.StepLowerDesc:
          propName = "LowerDescription"; break;
      }
      if (string.IsNullOrEmpty(propName))
        return null;
      return GetType().GetProperty(propName);
    }

    internal override void PopulateFrom(TaskAssistantBaseItem item)
    {
      TaskAssistantStep step = item as TaskAssistantStep;
      if (step == null)
        return;
      Guid guid = _guid;
      PopulateFrom(step.AsXElement());
      _guid = guid;
    }

    /// <summary>
    /// Name warnings, then the warnings of the step's get attribute, copied and calculated attributes;
    /// parent is the task or palette, gParent the group or the palette's task.
    /// </summary>
    internal override async Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent, List<ResourceItemViewModel> resources)
    {
      if (string.IsNullOrEmpty(Name))
        validationItems.Add(new ValidationItemViewModel(ValidateResultsViewRes.StepMissingName, ValidationItemType.Warning, ValidateResultsViewRes.StepMissingName_Fix, this, parent, gParent));
      else if (Name == TaskAssistantTaskViewRes.NewStepName)
        validationItems.Add(new ValidationItemViewModel(ValidateResultsViewRes.StepDefaultName, ValidationItemType.Warning, ValidateResultsViewRes.StepDefaultName_Fix, this, parent, gParent));
      if (GetAttribute != null && GetAttribute.Attributes.Count > 0)
        await GetAttribute.Validate(validationItems, validationSets, this, parent, gParent);
      foreach (var copy in PreCopyAttributes.Concat(ExecCopyAttributes).Concat(PostCopyAttributes).ToList())
        await copy.Validate(validationItems, validationSets, this, parent, gParent);
      foreach (var calc in PreCalcAttributes.Concat(ExecCalcAttributes).Concat(PostCalcAttributes).ToList())
        await calc.Validate(validationItems, validationSets, this, parent, gParent);
    }

    private IEnumerable<TaskAssistantSelection> AllSelections => PreSelections.Concat(ExecSelections).Concat(PostSelections);

    /// <summary>The map member keys the step's actions and views name (symbol table keys).</summary>
    private IEnumerable<string> MapMemberKeys =>
      TaskUtil.Safe(GetAttribute?.Attributes).Select(a => a.MapMemberKey)
        .Concat(AllSelections.SelectMany(s => TaskUtil.Safe(s.MapMembers)))
        .Concat(PreCopyAttributes.Concat(ExecCopyAttributes).Concat(PostCopyAttributes).Select(a => a.MapMemberKey))
        .Concat(PreCalcAttributes.Concat(ExecCalcAttributes).Concat(PostCalcAttributes).Select(a => a.MapMemberKey))
        .Concat(ExecQA.Concat(PostQA).Select(a => a.MapMemberKey))
        .Concat(_contents.SelectMany(c => c.Maps).SelectMany(m => TaskUtil.Safe(m.Layers)).SelectMany(l => l.MapMembers));

    /// <summary>
    /// The maps, layouts, layers, tables and tool the step uses, each once, as the symbol table gives them (a key
    /// that the project no longer holds, or that the table lacks, is broken); a resource already found is reused.
    /// </summary>
    internal override Task<List<ResourceItemViewModel>> GetResources(List<ResourceItemViewModel> foundResources)
    {
      var keys = _contents.SelectMany(c => c.Maps).Select(m => (m.Name, ParameterType.Map))
        .Concat(MapMemberKeys.Select(k => (k, ParameterType.Layer)));
      if (Command != null && Command.IsGPCommand)
        keys = keys.Append((Command.ID, ParameterType.GPItem));
      var symbols = TaskAssistantSymbolTable.CurrentSymbols;
      var resources = new List<ResourceItemViewModel>();
      foreach (var (key, type) in keys)
      {
        if (string.IsNullOrEmpty(key))
          continue;
        TaskAssistantParameter symbol = symbols != null && symbols.ContainsKey(key) ? symbols[key] : null;
        ParameterType resourceType = symbol?.ParameterType ?? type;
        string uri = symbol?.Path ?? key;
        if (resources.Any(r => r.ResourceType == resourceType && r.Uri == uri))
          continue;
        var resource = TaskUtil.Safe(foundResources).FirstOrDefault(r => r.ResourceType == resourceType && r.Uri == uri) ?? new ResourceItemViewModel(resourceType, uri);
        if (symbol == null || !symbol.IsInCurrentProject)
          resource.IsBroken = true;
        resources.Add(resource);
      }
      return Task.FromResult(resources);
    }

    /// <summary>A map or layout renamed (the views' maps), or with layersTablesOnly a layer or table rekeyed wherever the step names it.</summary>
    internal override void ChangeResource(string oldKey, string newKey, bool layersTablesOnly)
    {
      foreach (TaskAssistantMap map in _contents.SelectMany(c => c.Maps).ToList())
        map.ChangeResource(oldKey, newKey, layersTablesOnly);
      if (!layersTablesOnly)
        return;
      GetAttribute?.ChangeResource(oldKey, newKey);
      foreach (var copy in PreCopyAttributes.Concat(ExecCopyAttributes).Concat(PostCopyAttributes))
        copy.ChangeResource(oldKey, newKey);
      foreach (var calc in PreCalcAttributes.Concat(ExecCalcAttributes).Concat(PostCalcAttributes))
        calc.ChangeResource(oldKey, newKey);
      foreach (var qa in ExecQA.Concat(PostQA).Where(qa => qa.MapMemberKey == oldKey))
        qa.MapMemberKey = newKey;
      foreach (var selection in AllSelections)
        selection.MapMembers = TaskUtil.Safe(selection.MapMembers).Select(k => k == oldKey ? newKey : k).ToList();
    }

    /// <summary>The step's tool, when it is the old one, becomes the new tool (its parameters kept).</summary>
    internal override async Task ChangeGPResource(string oldKey, string oldToolName, string newKey, string newToolName, string newToolType)
    {
      if (Command == null || !Command.IsGPCommand || Command.ID != oldKey)
        return;
      var options = new XElement(Command.Options);
      options.SetAttributeValue("gpCommand", newKey);
      options.SetAttributeValue("name", newToolName);
      options.SetAttributeValue("type", newToolType);
      await ResetCommand(options);
    }

    /// <summary>The step no longer names the resource: its map or layer entries, its get attribute's attributes and its tool go.</summary>
    internal override async Task RemoveResource(ResourceItemViewModel resource)
    {
      string key = resource.Key;
      foreach (TaskAssistantMapContents contents in _contents.ToList())
      {
        contents.RemoveResource(key);
        if (contents.IsEmpty())
          _contents.Remove(contents);
      }
      GetAttribute?.RemoveResource(key);
      foreach (var selection in AllSelections)
        selection.MapMembers = TaskUtil.Safe(selection.MapMembers).Where(k => k != key).ToList();
      if (resource.ResourceType == ParameterType.GPItem && Command != null && Command.IsGPCommand && Command.ID == key)
        await ResetCommand((XElement)null);
    }

    internal override void ResetExecuteErrors()
    {
      ClearErrors();
    }

    /// <summary>The selection set named old is named new in each of the step's actions.</summary>
    internal override void ChangeNamedSelectionSet(string oldSelSet, string newSelSet)
    {
      foreach (var selection in AllSelections)
      {
        if (selection.InputSet == oldSelSet)
          selection.InputSet = newSelSet;
        if (selection.OtherInputSet == oldSelSet)
          selection.OtherInputSet = newSelSet;
        if (selection.OutputSet == oldSelSet)
          selection.OutputSet = newSelSet;
      }
      foreach (var copy in PreCopyAttributes.Concat(ExecCopyAttributes).Concat(PostCopyAttributes).Where(a => a.SelectionName == oldSelSet))
        copy.SelectionName = newSelSet;
      foreach (var calc in PreCalcAttributes.Concat(ExecCalcAttributes).Concat(PostCalcAttributes).Where(a => a.SelectionName == oldSelSet))
        calc.SelectionName = newSelSet;
      foreach (var qa in ExecQA.Concat(PostQA).Where(a => a.SelectionName == oldSelSet))
        qa.SelectionName = newSelSet;
    }

    /// <summary>The selection sets the step's selections make (their output sets), each once.</summary>
    internal override IList<string> GetNamedSelectionSets()
    {
      return AllSelections.Select(s => s.OutputSet).Where(name => !string.IsNullOrEmpty(name)).Distinct().ToList();
    }

    /// <summary>The attribute sets the step fills: those of its get attribute and of its copied attributes, each once.</summary>
    internal override IList<string> GetNamedAttributeSets()
    {
      return TaskUtil.Safe(GetAttribute?.AttributeSetNames)
        .Concat(PreCopyAttributes.Concat(ExecCopyAttributes).Concat(PostCopyAttributes).SelectMany(a => TaskUtil.Safe(a.Attributes)).Select(a => a.AttributeSetName))
        .Where(name => !string.IsNullOrEmpty(name)).Distinct().ToList();
    }
  }
}
