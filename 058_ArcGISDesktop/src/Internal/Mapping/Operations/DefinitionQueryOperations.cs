/*
 * Records a change to a map member's definition queries as an undoable operation. Do reads the
 * member's current filter choices and active filter, passes them to the subclass's Change, and
 * writes back the pair that comes out. Undo writes back the pair read by the latest Do, and redo
 * runs Do again on the queued task. Each subclass differs only in how Change derives the new pair:
 * set a where clause, pick the active query by name, insert queries, remove queries, or clear them
 * all.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  /// <summary>
  /// A change of a member's definition queries on its map's undo stack: the filters the member
  /// had before are kept, the change is worked out from them, and undo hands the old ones back.
  /// </summary>
  internal abstract class DefinitionQueryOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    private readonly MapMember _member;
    /// <summary>
    /// Rewritten on every Do, including a redo, so undo always restores the pair seen by the most
    /// recent Do.
    /// </summary>
    private CIMDefinitionFilter[] _oldChoices;
    private CIMDefinitionFilter _oldActive;

    protected DefinitionQueryOperation(MapMember member)
    {
      _member = member;
    }

    public override string Name => LocalResources.OperationsRes.UpdateLayerDefinition;

    public override string Category => LocalResources.OperationsRes.CategoryMapping;

    /// <summary>
    /// Gets only the pair read from the member and returns the pair to write; it never touches the
    /// member itself.
    /// </summary>
    protected abstract (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active);

    protected override bool Do()
    {
      (_oldChoices, _oldActive) = MappingHelpers.GetDefinitionFilters(_member);
      var (choices, active) = Change(_oldChoices, _oldActive);
      MappingHelpers.SetDefinitionFilters(_member, choices, active);
      return true;
    }

    protected override System.Threading.Tasks.Task UndoAsync() =>
      ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => MappingHelpers.SetDefinitionFilters(_member, _oldChoices, _oldActive));

    /// <summary>
    /// Redo goes through Do again, so it reads the filters as undo left them and applies Change to
    /// those, rather than replaying a stored result.
    /// </summary>
    protected override System.Threading.Tasks.Task RedoAsync() =>
      ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => Do());
  }

  internal sealed class SetDefinitionQueryOperation : DefinitionQueryOperation
  {
    private readonly string _whereClause;

    public SetDefinitionQueryOperation(MapMember member, string whereClause) : base(member) => _whereClause = whereClause;

    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      MappingHelpers.WithWhereClause(choices, active, _whereClause);
  }

  internal sealed class SetActiveDefinitionQueryOperation : DefinitionQueryOperation
  {
    private readonly string _queryName;

    public SetActiveDefinitionQueryOperation(MapMember member, string queryName) : base(member) => _queryName = queryName;

    /// <summary>
    /// The choices pass through unchanged and only the active filter is picked. A null or empty
    /// name makes nothing active. Otherwise the first choice whose name matches, ignoring case,
    /// becomes active; null choices are treated as an empty array. If nothing matches, the active
    /// filter is null. For example, with choices named "A" and "b", the name "B" picks "b".
    /// </summary>
    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      (choices, string.IsNullOrEmpty(_queryName) ? null : System.Linq.Enumerable.FirstOrDefault(choices ?? new CIMDefinitionFilter[0],
        choice => string.Equals(choice?.Name, _queryName, System.StringComparison.OrdinalIgnoreCase)));
  }

  internal sealed class InsertDefinitionQueryOperation : DefinitionQueryOperation
  {
    private readonly DefinitionQuery _query;
    private readonly bool _makeActive;

    /// <summary>
    /// makeActive reaches WithInserted for this one query, while the many-query form always passes
    /// false.
    /// </summary>
    public InsertDefinitionQueryOperation(MapMember member, DefinitionQuery query, bool makeActive) : base(member)
    {
      _query = query;
      _makeActive = makeActive;
    }

    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      MappingHelpers.WithInserted(choices, active, new[] { _query }, _makeActive);
  }

  internal sealed class InsertDefinitionQueriesOperation : DefinitionQueryOperation
  {
    private readonly List<DefinitionQuery> _queries;

    /// <summary>
    /// The caller's queries are copied into a list here, so redo reuses the same queries even if
    /// the caller's sequence changes later; null gives an empty list.
    /// </summary>
    public InsertDefinitionQueriesOperation(MapMember member, IEnumerable<DefinitionQuery> queries) : base(member) =>
      _queries = new List<DefinitionQuery>(queries ?? new DefinitionQuery[0]);

    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      MappingHelpers.WithInserted(choices, active, _queries, false);
  }

  internal sealed class RemoveActiveDefinitionQueryOperation : DefinitionQueryOperation
  {
    public RemoveActiveDefinitionQueryOperation(MapMember member) : base(member) { }

    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      MappingHelpers.WithoutActive(choices, active);
  }

  internal sealed class RemoveDefinitionQueryOperation : DefinitionQueryOperation
  {
    private readonly int _index;

    public RemoveDefinitionQueryOperation(MapMember member, int index) : base(member) => _index = index;

    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      MappingHelpers.WithoutIndex(choices, active, _index);
  }

  internal sealed class RemoveDefinitionQueriesOperation : DefinitionQueryOperation
  {
    private readonly List<string> _queryNames;

    /// <summary>
    /// Copied into a list here, like the queries above; null gives an empty list.
    /// </summary>
    public RemoveDefinitionQueriesOperation(MapMember member, IEnumerable<string> queryNames) : base(member) =>
      _queryNames = new List<string>(queryNames ?? new string[0]);

    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      MappingHelpers.WithoutNames(choices, active, _queryNames);
  }

  internal sealed class RemoveAllDefinitionQueriesOperation : DefinitionQueryOperation
  {
    public RemoveAllDefinitionQueriesOperation(MapMember member) : base(member) { }

    /// <summary>
    /// Ignores the current pair and returns null for both the choices and the active filter.
    /// </summary>
    protected override (CIMDefinitionFilter[] Choices, CIMDefinitionFilter Active) Change(CIMDefinitionFilter[] choices, CIMDefinitionFilter active) =>
      (null, null);
  }
}
