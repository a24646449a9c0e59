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
    /// Name warnings; parent is the task or palette, gParent the group or the palette's task.
    /// </summary>
    internal override Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent, List<ResourceItemViewModel> resources)
    {
      if (string.IsNullOrEmpty(Name))
        validationItems.Add(new ValidationItemViewModel(ValidateResultsViewRes.StepMissingName, ValidationItemType.Warning, ValidateResultsViewRes.StepMissingName_Fix, this, parent, gParent));
      else if (Name == TaskAssistantTaskViewRes.NewStepName)
        validationItems.Add(new ValidationItemViewModel(ValidateResultsViewRes.StepDefaultName, ValidationItemType.Warning, ValidateResultsViewRes.StepDefaultName_Fix, this, parent, gParent));
      return Task.CompletedTask;
    }

    internal override Task<List<ResourceItemViewModel>> GetResources(List<ResourceItemViewModel> foundResources)
    {
      return Task.FromResult(new List<ResourceItemViewModel>());
    }

    internal override void ChangeResource(string oldKey, string newKey, bool layersTablesOnly)
    {
    }

    internal override Task ChangeGPResource(string oldKey, string oldToolName, string newKey, string newToolName, string newToolType)
    {
      return Task.CompletedTask;
    }

    internal override Task RemoveResource(ResourceItemViewModel resource)
    {
      return Task.CompletedTask;
    }

    internal override void ResetExecuteErrors()
    {
    }

    internal override void ChangeNamedSelectionSet(string oldSelSet, string newSelSet)
    {
    }

    internal override IList<string> GetNamedSelectionSets()
    {
      return new List<string>();
    }

    internal override IList<string> GetNamedAttributeSets()
    {
      return new List<string>();
    }
  }
}
