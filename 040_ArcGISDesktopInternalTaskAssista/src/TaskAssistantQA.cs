using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// A check of a step (on running it or on leaving it): the features of the input set ("current" for the map's
  /// selection, else a named set) on the map member (a symbol table key) that meet the expression are counted, and
  /// the count must stand to NumRecords as the operator says (">=", ">", "&lt;=", "&lt;", "=", "!="); else the step fails
  /// with the check's own message. A SQL expression is searched here; an Arcade one is the engine's and is not
  /// applied, so the input set is counted as it is. Its settings are the attributes inputSet, layer, expressionType,
  /// expression, operator, numRecords and errorMessage.
  /// </summary>
  internal class TaskAssistantQA : TaskAssistantXMLObject
  {
    /// <summary>The expression kinds under the names that the designer's labels use.</summary>
    internal static class enumQAInputExpressionType
    {
      internal const ExpressionType Sql = ExpressionType.SQL;
      internal const ExpressionType Arcade = ExpressionType.Arcade;
    }

    internal TaskAssistantQA()
    {
    }

    internal TaskAssistantQA(XElement p)
      : this()
    {
      if (p == null)
        return;
      SelectionName = ReadString(p, "inputSet");
      MapMemberKey = ReadString(p, "layer");
      InputExpressionType = ReadExpressionType(p, "expressionType") ?? ExpressionType.SQL;
      Expression = ReadString(p, "expression");
      Operator = ReadString(p, "operator");
      NumRecords = ReadInt(p, "numRecords");
      ErrorMessage = ReadString(p, "errorMessage");
    }

    internal string SelectionName { get; set; } = "";
    internal string MapMemberKey { get; set; } = "";
    internal ExpressionType InputExpressionType { get; set; } = ExpressionType.SQL;
    internal string Expression { get; set; } = "";
    internal string Operator { get; set; } = "";
    internal int NumRecords { get; set; }
    /// <summary>The message shown when the check fails.</summary>
    internal string ErrorMessage { get; set; } = "";
    internal bool Failed { get; private set; }

    internal XElement AsXElement(string tagName)
    {
      return new XElement(tagName,
        new XAttribute("inputSet", SelectionName ?? ""), new XAttribute("layer", MapMemberKey ?? ""),
        new XAttribute("expressionType", InputExpressionType.ToString()), new XAttribute("expression", Expression ?? ""),
        new XAttribute("operator", Operator ?? ""), new XAttribute("numRecords", NumRecords),
        new XAttribute("errorMessage", ErrorMessage ?? ""));
    }

    public override object Clone()
    {
      return new TaskAssistantQA(AsXElement("qa"));
    }

    internal bool IsEmpty()
    {
      return string.IsNullOrEmpty(SelectionName) && string.IsNullOrEmpty(MapMemberKey) && string.IsNullOrEmpty(Operator);
    }

    internal bool IsIncomplete()
    {
      return string.IsNullOrEmpty(SelectionName) || string.IsNullOrEmpty(MapMemberKey) || string.IsNullOrEmpty(Operator);
    }

    internal bool IsInvalid(List<string> namedSelectionSets)
    {
      return !SelectionSets.PreDefinedSelections.ContainsKey(SelectionName) && !namedSelectionSets.Contains(SelectionName);
    }

    /// <summary>Wrong settings, or a layer that the step's map does not have.</summary>
    internal Task<bool> HasError(TaskAssistantStep step)
    {
      if (IsEmpty() || IsIncomplete() || IsInvalid(SelectionSets.NamedSelectionSets))
        return Task.FromResult(true);
      var symbols = TaskAssistantSymbolTable.CurrentSymbols;
      var path = symbols != null && symbols.ContainsKey(MapMemberKey) ? symbols[MapMemberKey].Path : null;
      return Task.FromResult(TaskUtil.GetMapMemberFromActiveMapInStep(step, path) == null);
    }

    /// <summary>Whether the count meets the operator and NumRecords.</summary>
    internal bool Meets(int count)
    {
      switch (Operator)
      {
        case ">=": return count >= NumRecords;
        case ">": return count > NumRecords;
        case "<=": return count <= NumRecords;
        case "<": return count < NumRecords;
        case "=": return count == NumRecords;
        case "!=": return count != NumRecords;
        default: return true;
      }
    }

    /// <summary>Counts the input set's features on the layer that meet the expression; Failed when the count fails the check.</summary>
    internal async Task Execute()
    {
      Failed = false;
      Map map = TaskAssistantModule.TheMap;
      var symbols = TaskAssistantSymbolTable.CurrentSymbols;
      if (map == null || symbols == null || !symbols.ContainsKey(MapMemberKey))
        return;
      var selection = SelectionName == "current" ? await SelectionSetInternal.QuerySelection(map, null, "") : SelectionSets.GetSelectionSet(SelectionName);
      if (selection == null)
      {
        Failed = true;
        return;
      }
      selection = TaskUtil.RefineSelectionSetByMapMember(selection, symbols[MapMemberKey].Path);
      if (InputExpressionType == ExpressionType.SQL && !string.IsNullOrEmpty(Expression) && !selection.IsEmpty)
        selection = await TaskUtil.WhereClause(selection, Expression);
      Failed = !Meets(selection.TotalCount());
    }
  }
}
