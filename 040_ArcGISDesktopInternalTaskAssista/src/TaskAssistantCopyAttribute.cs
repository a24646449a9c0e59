/*
 * Defines a task step that copies field values from one selected feature into named attribute
 * sets, and reads, writes, runs and checks that step. The XML constructor fills the selection
 * name, map member key and attribute list, and AsXElement writes them back under the same
 * "inputSet", "layer" and "attribute" names. Execute turns the key into a path through the current
 * symbol table, narrows the chosen selection to that map member, requires exactly one feature, and
 * stores each matching field value under its set name. HasError and Validate check the step in the
 * same order: empty or incomplete, then unknown selection, then a layer that can't be resolved;
 * Validate also checks each field name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  internal class TaskAssistantCopyAttribute : TaskAssistantXMLObject
  {
    private string _selName;
    private string _mapMemberKey;

    public string SelectionName
    {
      get { return _selName; }
      internal set { _selName = value; }
    }

    public string MapMemberKey
    {
      get { return _mapMemberKey; }
      internal set { _mapMemberKey = value; }
    }

    private ObservableCollection<TaskAssistantAttribute> _attributes;
    public ObservableCollection<TaskAssistantAttribute> Attributes => _attributes;

    /// <summary>
    /// Path looked up from the symbol table during Execute; if the key is missing on a later run,
    /// the path from an earlier run is kept.
    /// </summary>
    string _CIMPathMapMember;

    /// <summary>
    /// Reset to false at the start of each Execute and set to true only on a selection failure,
    /// together with _errorMessage.
    /// </summary>
    private bool _failed;
    public bool Failed
    {
      get { return _failed;}
    }

    private string _errorMessage;
    public string ErrorMessage
    {
      get { return _errorMessage; }
    }

    internal TaskAssistantCopyAttribute()
    {
      _selName = "";
      _mapMemberKey = "";
      _attributes = new ObservableCollection<TaskAssistantAttribute>();
    }

    internal TaskAssistantCopyAttribute(XElement p)
      : this()
    {
      if (p == null)
        return;

      _selName = ReadString(p, "inputSet");
      _mapMemberKey = ReadString(p, "layer");

      // The list is replaced only when at least one "attribute" child exists; otherwise the empty
      // list from the parameterless constructor stays.
      if (p.Element("attribute") != null)
      {
        _attributes.Clear();
        foreach (XElement el in p.Elements("attribute"))
        {
          _attributes.Add(new TaskAssistantAttribute(el));
        }
      }
    }

    public override object Clone()
    {
      return null;
    }

    public virtual void Dispose()
    {
      if (_attributes != null)
      {
        _attributes.Clear();
        _attributes = null;
      }
    }

    internal XElement AsXElement(string tagName)
    {
      XElement step = new XElement(tagName);

      // With an empty SelectionName the element has no attributes or children, so the layer key
      // and attribute list are dropped even when they are set.
      if (SelectionName.Length > 0)
      {
        step.Add(new XAttribute("inputSet", SelectionName));
        step.Add(new XAttribute("layer", MapMemberKey));
        if (_attributes.Count > 0)
        {
          step.Add(_attributes.Select(item => item.AsXElement()));
        }
      }

      return step;
    }

    /// <summary>
    /// Returns without setting Failed when there is no map or no symbol table, so callers see these
    /// cases as success.
    /// </summary>
    internal async Task Execute()
    {
      _failed = false;
      Map map = TaskAssistantModule.TheMap;
      if (map == null)
        return;
      Dictionary<string, TaskAssistantParameter> _currentSymbols = TaskAssistantSymbolTable.CurrentSymbols;
      if (_currentSymbols == null)
        return;
      // If the key is absent, _CIMPathMapMember keeps its earlier value, which is null on a first
      // run.
      if (_currentSymbols.ContainsKey(MapMemberKey))
      {
        _CIMPathMapMember = _currentSymbols[MapMemberKey].Path;
      }

      if (SelectionName.Length > 0)
      {
        SelectionSetInternal selectedItems = null;

        // "current" queries the live map selection; any other name is looked up among saved
        // selection sets, and a missing set fails with a message that includes the name.
        if (SelectionName == "current")
        {
          selectedItems = await SelectionSetInternal.QuerySelection(map, null);
        }
        else
        {
          selectedItems = SelectionSets.GetSelectionSet(SelectionName);
          if (selectedItems == null)
          {
            _errorMessage = String.Format(TaskAssistantTaskViewRes.GetAttErrorSelectionName, SelectionName);
            _failed = true;
            return;
          }

        }
        // Narrowing to the layer before counting means features selected in other layers are
        // ignored; for example, one feature in the target layer plus three elsewhere still passes.
        selectedItems = TaskUtil.RefineSelectionSetByMapMember(selectedItems, _CIMPathMapMember);

        // Zero features or more than one both fail, and no attribute sets are written in either
        // case.
        if (selectedItems.TotalCount() != 1)
        {
          _failed = true;
          _errorMessage = TaskAssistantTaskViewRes.GetAttErrorSelectionCount;
          return;
        }

        foreach (TaskAssistantAttribute attribute in Attributes)
        {
          // Attributes without a set name are skipped, so they need no field lookup.
          if (attribute.AttributeSetName.Length > 0)
          {
            // Each attribute gets a fresh inspector that reloads the same single feature.
            var insp = new Inspector();
            try
            {
              var selection = selectedItems.GetSelection().First();
              await insp.LoadAsync(selection.Item1, selection.Item2);

              var atts = insp as IEnumerable<Attribute>;
              // An exact field-name match is tried first, then a lowercase comparison, so a stored
              // "Name" still finds a field "NAME"; if neither matches, nothing is stored and
              // Failed stays false.
              Attribute att = atts.Safe().FirstOrDefault(attributeModel => attributeModel.FieldName == attribute.FieldName);
              if (att == null)
                att = atts.Safe().FirstOrDefault(attributeModel => attributeModel.FieldName.ToLower() == attribute.FieldName.ToLower());

              if (att != null)
                NamedAttributeSets.AddSet(attribute.AttributeSetName, att.CurrentValue);

              await insp.ClearAsync();
            }
            finally
            {
              insp = null;
            }
          }

        }
      }

      return;
    }

    /// <summary>
    /// True only when all three parts are empty, while IsIncomplete is true when any one part is
    /// empty, so an empty step is also incomplete.
    /// </summary>
    internal bool IsEmpty()
    {
      if (string.IsNullOrEmpty(SelectionName) && string.IsNullOrEmpty(MapMemberKey) &&
          Attributes.Count == 0)
        return true;
      return false;
    }

    internal bool IsIncomplete()
    {
      if (string.IsNullOrEmpty(SelectionName) || string.IsNullOrEmpty(MapMemberKey) ||
          Attributes.Count == 0)
        return true;
      return false;
    }

    internal bool IsInvalid(List<string> namedSelectionSets)
    {
      // A name is accepted when it is a key of the predefined singular selections or appears in
      // the given list of named sets.
      if (SelectionSets.PreDefinedSingularSelections.Keys.Contains(SelectionName) ||
          namedSelectionSets.Contains(SelectionName))
        return false;
      return true;
    }

    internal bool HasError(TaskAssistantStep step)
    {
      // Short-circuit evaluation means the layer lookup runs only after the cheaper checks pass.
      bool result = IsEmpty() || IsIncomplete() ||
                    IsInvalid(SelectionSets.NamedSelectionSets);

      if (result)
        return result;

      result = HasInvalidLayer(step);
      return result;
    }

    private bool HasInvalidLayer(TaskAssistantStep step)
    {
      // get the CIM PATH from the symbol table
      ArcGIS.Desktop.Mapping.MapMember mapMember = null;
      Dictionary<string, TaskAssistantParameter> _currentSymbols = TaskAssistantSymbolTable.CurrentSymbols;
      // A missing symbol table and a missing key both leave mapMember null, so both count as an
      // invalid layer.
      if (_currentSymbols?.ContainsKey(MapMemberKey) == true)
      {
        string layerCIMPath = _currentSymbols[MapMemberKey].Path;
        mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(step, layerCIMPath);
      }

      return mapMember == null;
    }

    internal async Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets,
                        TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent)
    {
      // The parent label and name come from a task or a palette; any other parent leaves both
      // blank in the messages.
      TaskAssistantTask parentTask = parent as TaskAssistantTask;
      TaskAssistantPalette parentPalette = parent as TaskAssistantPalette;

      string parentName = "";
      string parentType = "";
      if (parentTask != null)
      {
        parentType = ValidateResultsViewRes.TaskLabel;
        parentName = parentTask.Name;
      }
      else if (parentPalette != null)
      {
        parentType = ValidateResultsViewRes.PaletteLabel;
        parentName = parentPalette.Name;
      }

      // Each of the first three checks adds at most one error and returns, so later checks run
      // only for a step that passed the earlier ones.
      if (IsEmpty() || IsIncomplete())
      {
        validationItems.Add(
          new ValidationItemViewModel(string.Format(ValidateResultsViewRes.StepCopyAttributesIncomplete, step.Name, parentType.ToLower(), parentName),
                                      ValidationItemType.Error,
                                      ValidateResultsViewRes.StepCopyAttributesIncomplete_Fix,
                                      step, parent, gParent, true));
        return;
      }

      if (IsInvalid(validationSets))
      {
        validationItems.Add(
          new ValidationItemViewModel(string.Format(ValidateResultsViewRes.StepCopyAttributesWithInvalidSelection, step.Name, parentType.ToLower(), parentName, SelectionName),
                                      ValidationItemType.Error,
                                      ValidateResultsViewRes.StepCopyAttributesWithInvalidSelection_Fix,
                                      step, parent, gParent, true));
        return;
      }

      // get the CIM PATH from the symbol table
      MapMember mapMember = null;
      Dictionary<string, TaskAssistantParameter> _currentSymbols = TaskAssistantSymbolTable.CurrentSymbols;
      if (_currentSymbols?.ContainsKey(MapMemberKey) == true)
      {
        string layerCIMPath = _currentSymbols[MapMemberKey].Path;
        mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(step, layerCIMPath);
      }
      if (mapMember == null)
      {
        validationItems.Add(
          new ValidationItemViewModel(string.Format(ValidateResultsViewRes.StepCopyAttributeWithInvalidLayer, step.Name, parentType.ToLower(), parentName, MapMemberKey),
                                        ValidationItemType.Error,
                                        ValidateResultsViewRes.StepCopyAttributeWithInvalidLayer_Fix,
                                        step, parent, gParent, true));
        return;
      }

      // If no field list comes back, every attribute is reported as an invalid field.
      var fields = await TaskUtil.GetFields(mapMember);
      foreach (TaskAssistantAttribute attribute in Attributes)
      {
        Field field = null;
        if (fields != null)
        {
          field = fields.FirstOrDefault(f => f.Name == attribute.FieldName);
          if (field == null) // try w/o case
            field = fields.FirstOrDefault(f => f.Name.ToLower() == attribute.FieldName.ToLower());
        }

        // Unlike the earlier checks, this one reports every attribute whose field is missing
        // rather than stopping at the first.
        if (field == null)
        {
          validationItems.Add(
            new ValidationItemViewModel(string.Format(ValidateResultsViewRes.StepCopyAttributeWithInvalidField, step.Name, parentType.ToLower(), parentName, attribute.FieldName),
                                        ValidationItemType.Error,
                                        ValidateResultsViewRes.StepCopyAttributeWithInvalidField_Fix,
                                        step, parent, gParent, true));
        }  
      }
    }

    /// <summary>
    /// Change the map member key when it equals the old key
    /// </summary>
    internal void ChangeResource(string oldKey, string newKey)
    {
      // The key is only changed while a symbol table exists, and only on an exact, case-sensitive
      // match with oldKey.
      if (TaskAssistantSymbolTable.CurrentSymbols == null)
        return;

      if (_mapMemberKey == oldKey)
      {
        _mapMemberKey = newKey;
      }
    }
  }
}
