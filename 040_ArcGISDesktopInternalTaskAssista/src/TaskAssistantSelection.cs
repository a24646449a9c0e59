using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A selection action of a step: it clears the map's selection, or takes an input set ("current" for the map's
  /// selection, else a named set), joins a second input set to it, keeps the features of the given map members
  /// (symbol table keys) that meet the expression, and either selects the result on the map (no output set) or keeps
  /// it under the output set's name for the step's later actions. Its settings are the attributes type, inputSet,
  /// otherInputSet, outputSet, expression and its mapMember elements.
  /// </summary>
  internal class TaskAssistantSelection : TaskAssistantXMLObject
  {
    internal enum enumSelectionType
    {
      AttributeSelection,
      ClearSelection
    }

    internal TaskAssistantSelection(TaskAssistantStep step)
    {
      Step = step;
    }

    internal TaskAssistantSelection(XElement p, TaskAssistantStep step)
      : this(step)
    {
      if (p == null)
        return;
      SelectionType = ReadString(p, "type") == enumSelectionType.ClearSelection.ToString() ? enumSelectionType.ClearSelection : enumSelectionType.AttributeSelection;
      InputSet = ReadString(p, "inputSet");
      OtherInputSet = ReadString(p, "otherInputSet");
      OutputSet = ReadString(p, "outputSet");
      Expression = ReadString(p, "expression");
      MapMembers = ReadStringList(p, "mapMember");
    }

    /// <summary>The step that holds the action.</summary>
    internal TaskAssistantStep Step { get; }

    internal enumSelectionType SelectionType { get; set; }
    internal string InputSet { get; set; } = "";
    internal string OtherInputSet { get; set; } = "";
    internal string OutputSet { get; set; } = "";
    internal string Expression { get; set; } = "";
    internal List<string> MapMembers { get; set; } = new List<string>();

    internal string ErrorMessage { get; private set; }
    internal bool Failed { get; private set; }

    internal XElement AsXElement(string tagName)
    {
      var e = new XElement(tagName, new XAttribute("type", SelectionType.ToString()));
      if (SelectionType == enumSelectionType.AttributeSelection)
      {
        e.Add(new XAttribute("inputSet", InputSet ?? ""), new XAttribute("otherInputSet", OtherInputSet ?? ""),
              new XAttribute("outputSet", OutputSet ?? ""), new XAttribute("expression", Expression ?? ""));
        e.Add(TaskUtil.Safe(MapMembers).Select(m => new XElement("mapMember", m)));
      }
      return e;
    }

    public override object Clone()
    {
      return new TaskAssistantSelection(AsXElement("selection"), Step);
    }

    /// <summary>Nothing set: no input set on a selection that does not clear.</summary>
    internal bool IsEmpty()
    {
      return SelectionType == enumSelectionType.AttributeSelection && string.IsNullOrEmpty(InputSet) &&
             string.IsNullOrEmpty(OtherInputSet) && string.IsNullOrEmpty(OutputSet) && string.IsNullOrEmpty(Expression);
    }

    internal bool IsIncomplete()
    {
      return SelectionType == enumSelectionType.AttributeSelection && string.IsNullOrEmpty(InputSet);
    }

    /// <summary>An input set that is neither a predefined selection nor one of the named sets.</summary>
    internal bool IsInvalid(List<string> namedSelectionSets)
    {
      if (SelectionType == enumSelectionType.ClearSelection)
        return false;
      return !IsKnownSet(InputSet, namedSelectionSets) || (!string.IsNullOrEmpty(OtherInputSet) && !IsKnownSet(OtherInputSet, namedSelectionSets));
    }

    private static bool IsKnownSet(string name, List<string> namedSelectionSets)
    {
      return SelectionSets.PreDefinedSelections.ContainsKey(name) || namedSelectionSets.Contains(name);
    }

    internal Task<bool> HasError()
    {
      return Task.FromResult(IsEmpty() || IsIncomplete() || IsInvalid(SelectionSets.NamedSelectionSets));
    }

    /// <summary>Runs the selection on the active map; Failed and ErrorMessage tell an input set that is not there.</summary>
    internal async Task Execute()
    {
      Failed = false;
      ErrorMessage = null;
      Map map = TaskAssistantModule.TheMap;
      if (map == null)
        return;
      if (SelectionType == enumSelectionType.ClearSelection)
      {
        await new SelectionSetInternal(map).Set(false, false);
        return;
      }

      var selection = await GetSet(map, InputSet);
      if (selection != null && !string.IsNullOrEmpty(OtherInputSet))
      {
        var other = await GetSet(map, OtherInputSet);
        selection = other == null ? null : SelectionSetInternal.Union(selection, other);
      }
      if (selection == null)
      {
        Failed = true;
        ErrorMessage = string.Format(LocalResources.TaskAssistantTaskViewRes.SetAttErrorSelection, string.IsNullOrEmpty(OtherInputSet) ? InputSet : InputSet + ", " + OtherInputSet);
        return;
      }

      var symbols = TaskAssistantSymbolTable.CurrentSymbols;
      var paths = TaskUtil.Safe(MapMembers).Select(key => symbols != null && symbols.ContainsKey(key) ? symbols[key].Path : key).ToList();
      if (paths.Count > 0)
        selection = new SelectionSetInternal(map, selection.GetSelection().Where(s => paths.Contains(s.MapMember.URI)).ToDictionary(s => s.MapMember, s => new HashSet<long>(s.Oids)));
      if (!string.IsNullOrEmpty(Expression))
        selection = await TaskUtil.WhereClause(selection, Expression);

      if (string.IsNullOrEmpty(OutputSet))
        await selection.Set(false, false);
      else
        SelectionSets.AddSet(OutputSet, selection);
    }

    private static async Task<SelectionSetInternal> GetSet(Map map, string name)
    {
      if (name == "current")
        return await SelectionSetInternal.QuerySelection(map, null, "");
      return SelectionSets.GetSelectionSet(name);
    }
  }
}
