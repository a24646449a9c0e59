using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The definition queries of map members: a member keeps a list of definition filters (its
  /// choices) and at most one active filter, whose where clause limits what the member draws and
  /// searches. Changes are handed to the engine, which reports the member's new filters back.
  /// </summary>
  internal static partial class MappingHelpers
  {
    /// <summary>The choice with the active filter's name (any case); the filter itself when no choice has it.</summary>
    internal static CIMDefinitionFilter FindDefinitionFilter(CIMDefinitionFilter activeFilter, CIMDefinitionFilter[] choices)
    {
      if (activeFilter == null)
        return null;
      return choices?.FirstOrDefault(choice => string.Equals(choice?.Name, activeFilter.Name, StringComparison.OrdinalIgnoreCase)) ?? activeFilter;
    }

    /// <summary>The where clause of the filter; empty when there is none.</summary>
    internal static string QueryFromDefinitionFilter(CIMDefinitionFilter filter) => filter?.DefinitionExpression ?? string.Empty;

    /// <summary>The member's definition queries, in the order of its filters.</summary>
    internal static IReadOnlyList<DefinitionQuery> ToDefinitionQueryList(MapMember member) =>
      (GetDefinitionFilters(member).Choices ?? Array.Empty<CIMDefinitionFilter>()).Select(DefinitionQuery.FromCIMDefinitionFilter).ToList();

    /// <summary>The member's active definition filter, or null.</summary>
    internal static CIMDefinitionFilter GetDefinitionFilter(MapMember member) => GetDefinitionFilters(member).Active;

    /// <summary>
    /// The member's filters and its active one: the copy a mosaic layer keeps, else what the
    /// member's CIM definition holds (the active filter named by its definition expression name).
    /// </summary>
    internal static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) GetDefinitionFilters(MapMember member)
    {
      switch (member)
      {
        case MosaicLayer mosaicLayer:
          return (mosaicLayer.DefinitionFilterChoices, mosaicLayer.DefinitionFilter);
        case Layer layer:
          switch (layer.GetDefinition())
          {
            case CIMBasicFeatureLayer featureLayer when featureLayer.FeatureTable != null:
              return FromTable(featureLayer.FeatureTable.DefinitionFilterChoices, featureLayer.FeatureTable.DefinitionExpressionName, featureLayer.FeatureTable.DefinitionExpression);
            case CIMMosaicLayer mosaic:
              return FromTable(mosaic.DefinitionFilterChoices, mosaic.DefinitionExpressionName, mosaic.DefinitionExpression);
          }
          break;
        case StandaloneTable table:
          var definition = table.GetDefinition();
          if (definition != null)
            return FromTable(definition.DefinitionFilterChoices, null, definition.DefinitionExpression);
          break;
      }
      return (null, null);
    }

    private static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) FromTable(CIMDefinitionFilter[] choices, string activeName, string activeExpression)
    {
      CIMDefinitionFilter active = null;
      if (!string.IsNullOrEmpty(activeName))
        active = choices?.FirstOrDefault(choice => string.Equals(choice?.Name, activeName, StringComparison.OrdinalIgnoreCase));
      if (active == null && !string.IsNullOrEmpty(activeExpression))
        active = choices?.FirstOrDefault(choice => choice?.DefinitionExpression == activeExpression)
          ?? new CIMDefinitionFilter { Name = activeName, DefinitionExpression = activeExpression };
      return (choices, active);
    }

    /// <summary>Hands the member's new filters and active filter (null for none) to the engine.</summary>
    internal static void SetDefinitionFilters(MapMember member, CIMDefinitionFilter[] choices, CIMDefinitionFilter active)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      string choicesXml = choices == null || choices.Length == 0 ? string.Empty : XmlUtil.SerializeCartoXObject(choices);
      string activeXml = active == null ? string.Empty : XmlUtil.SerializeCartoXObject(active);
      MappingModule.Current.MapAuthoringService.UpdateDefinitionFilters(member.ProjectID, member.Map?.URI, new[] { member.URI }, choicesXml, activeXml);
    }

    /// <summary>
    /// Sets the where clause of the member's definition query: the active filter takes it, or a
    /// new filter does that is made active; an empty clause removes the active filter.
    /// </summary>
    internal static void SetDefinitionFilter(MapMember member, string whereClause)
    {
      var (choices, active) = GetDefinitionFilters(member);
      var (newChoices, newActive) = WithWhereClause(choices, active, whereClause);
      SetDefinitionFilters(member, newChoices, newActive);
    }

    /// <summary>Makes the filter with the name active; an empty name leaves none active.</summary>
    internal static void ActivateDefinitionFilterByName(MapMember member, string queryName)
    {
      var (choices, _) = GetDefinitionFilters(member);
      SetDefinitionFilters(member, choices, FindByName(choices, queryName));
    }

    internal static void InsertDefinitionQuery(MapMember member, DefinitionQuery definitionQuery, bool makeActive)
    {
      var (choices, active) = GetDefinitionFilters(member);
      var (newChoices, newActive) = WithInserted(choices, active, new[] { definitionQuery }, makeActive);
      SetDefinitionFilters(member, newChoices, newActive);
    }

    internal static void InsertDefinitionQueries(MapMember member, IEnumerable<DefinitionQuery> queries)
    {
      var (choices, active) = GetDefinitionFilters(member);
      var (newChoices, newActive) = WithInserted(choices, active, queries, false);
      SetDefinitionFilters(member, newChoices, newActive);
    }

    internal static void RemoveActiveDefinitionQuery(MapMember member)
    {
      var (choices, active) = GetDefinitionFilters(member);
      var (newChoices, newActive) = WithoutActive(choices, active);
      SetDefinitionFilters(member, newChoices, newActive);
    }

    internal static void RemoveDefinitionQuery(MapMember member, int index)
    {
      var (choices, active) = GetDefinitionFilters(member);
      var (newChoices, newActive) = WithoutIndex(choices, active, index);
      SetDefinitionFilters(member, newChoices, newActive);
    }

    internal static void RemoveDefinitionQueries(MapMember member, IEnumerable<string> queryNames)
    {
      var (choices, active) = GetDefinitionFilters(member);
      var (newChoices, newActive) = WithoutNames(choices, active, queryNames);
      SetDefinitionFilters(member, newChoices, newActive);
    }

    #region The changes, worked out from the filters before them

    internal static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) WithWhereClause(CIMDefinitionFilter[] choices, CIMDefinitionFilter active, string whereClause)
    {
      if (string.IsNullOrWhiteSpace(whereClause))
        return WithoutActive(choices, active);
      var list = (choices ?? Array.Empty<CIMDefinitionFilter>()).ToList();
      int index = active == null ? -1 : list.FindIndex(choice => SameName(choice, active.Name));
      CIMDefinitionFilter changed;
      if (index >= 0)
      {
        changed = list[index].Clone();
        changed.DefinitionExpression = whereClause;
        list[index] = changed;
      }
      else
      {
        changed = new CIMDefinitionFilter { Name = UniqueName(list), DefinitionExpression = whereClause };
        list.Insert(0, changed);
      }
      return (list.ToArray(), changed);
    }

    internal static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) WithInserted(CIMDefinitionFilter[] choices, CIMDefinitionFilter active, IEnumerable<DefinitionQuery> queries, bool makeFirstActive)
    {
      var inserted = (queries ?? Enumerable.Empty<DefinitionQuery>()).Where(q => q != null).Select(q => q.ToCIMDefinitionFilter()).ToList();
      var list = inserted.Concat(choices ?? Array.Empty<CIMDefinitionFilter>()).ToArray();
      return (list, makeFirstActive && inserted.Count > 0 ? inserted[0] : active);
    }

    internal static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) WithoutActive(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      (choices?.Where(choice => active == null || !SameName(choice, active.Name)).ToArray(), null);

    internal static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) WithoutIndex(CIMDefinitionFilter[] choices, CIMDefinitionFilter active, int index)
    {
      if (choices == null || index < 0 || index >= choices.Length)
        return (choices, active);
      var removed = choices[index];
      var list = choices.Where((_, i) => i != index).ToArray();
      return (list, active != null && SameName(removed, active.Name) ? null : active);
    }

    internal static (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) WithoutNames(CIMDefinitionFilter[] choices, CIMDefinitionFilter active, IEnumerable<string> queryNames)
    {
      var names = new HashSet<string>(queryNames ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
      var list = choices?.Where(choice => !names.Contains(choice?.Name ?? string.Empty)).ToArray();
      return (list, active != null && names.Contains(active.Name ?? string.Empty) ? null : active);
    }

    private static CIMDefinitionFilter FindByName(CIMDefinitionFilter[] choices, string name) =>
      string.IsNullOrEmpty(name) ? null : choices?.FirstOrDefault(choice => SameName(choice, name));

    private static bool SameName(CIMDefinitionFilter filter, string name) => string.Equals(filter?.Name, name, StringComparison.OrdinalIgnoreCase);

    /// <summary>"Query 1", or the next number no filter's name has.</summary>
    private static string UniqueName(IEnumerable<CIMDefinitionFilter> filters)
    {
      var names = new HashSet<string>(filters.Select(f => f?.Name ?? string.Empty), StringComparer.OrdinalIgnoreCase);
      int n = 1;
      while (names.Contains($"Query {n}"))
        n++;
      return $"Query {n}";
    }

    #endregion
  }
}
