/*
 * Works out, when the operation is built, the filter state before and after for each sublayer of
 * the template's primary and secondary classes. It holds these states in two parallel lists. Doing
 * the operation writes the after states on the queued task, and undoing it writes the before
 * states.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NARelatedChildDefinitionFilters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Adds to an analysis layer's primary and related sublayers the definition filters of a template
  /// (named by the template's query name, made active), or removes the filters of that name, as one
  /// operation of the layer's map; undo puts back the filters each sublayer had.
  /// </summary>
  internal sealed class NAOperationUpdateNALayerChildDefinitionFilters : Operation
  {
    /// <summary>
    /// The two lists are filled in the same pass, one entry each per sublayer. A sublayer in one
    /// list is therefore always in the other, and undo restores exactly what Do changed.
    /// </summary>
    private readonly List<(MapMember Member, CIMDefinitionFilter[] Filters, CIMDefinitionFilter Active)> _before = [];
    private readonly List<(MapMember Member, CIMDefinitionFilter[] Filters, CIMDefinitionFilter Active)> _after = [];

    private NAOperationUpdateNALayerChildDefinitionFilters(NetworkAnalystLayer naLayer, ModifyMode modifyMode, FiltersTemplate template)
    {
      Name = string.Format(modifyMode == ModifyMode.Remove
        ? OperationsRes.Operation_NARemoveRelatedSubMapMemberFilters_Format1ArgLayerName
        : OperationsRes.Operation_NAApplyRelatedSubMapMemberFiltersFromPrimarySelection_Format1ArgLayerName, naLayer.Name);
      string filterName = template.Context.QueryName;
      // The primary class comes first with the primary SQL, then each secondary class with the
      // secondary SQL. A null secondary list leaves only the primary class.
      var classesAndSQL = new[] { (template.Context.PrimaryNAClassType, template.PrimarySQL) }
        .Concat((template.Context.SecondaryNAClassTypes ?? []).Select(naClassType => (naClassType, template.SecondarySQL)));
      foreach (var (naClassType, sql) in classesAndSQL)
      {
        var member = ((IInternalNetworkAnalystLayer)naLayer).FindSubDataLayer(naClassType);
        // A class with no sublayer, or whose filters cannot be read, is left out of both lists.
        // Neither Do nor Undo then touches it.
        if (member == null || !GetDefFilters(member, out var filters, out var active))
          continue;
        _before.Add((member, filters, active));
        // Filters named like the template are dropped in both modes. Adding therefore replaces an
        // earlier filter of that name instead of duplicating it: for example, filters A and Q with
        // query name Q become A and a new Q, and the new Q is active.
        var others = filters.Where(filter => filter.Name != filterName).ToArray();
        if (modifyMode == ModifyMode.Add)
        {
          var filter = new CIMDefinitionFilter { Name = filterName, DefinitionExpression = sql };
          _after.Add((member, [.. others, filter], filter));
        }
        else
          _after.Add((member, others, active?.Name == filterName ? null : active));
      }
    }

    public override string Name { get; }

    public override string Category => OperationsRes.Operation_Category_NetworkAnalyst;

    internal static Task CreateAndApplyUpdateFiltersOperationAsync(NetworkAnalystLayer naLayer, ModifyMode modifyMode, FiltersTemplate template)
      => naLayer.Map.OperationManager.DoAsync(new NAOperationUpdateNALayerChildDefinitionFilters(naLayer, modifyMode, template));

    private static Task ApplyAsync(IEnumerable<(MapMember Member, CIMDefinitionFilter[] Filters, CIMDefinitionFilter Active)> states)
      => QueuedTask.Run(() =>
      {
        foreach (var (member, filters, active) in states)
          SetDefFilters(member, filters, active);
      });

    protected override Task DoAsync() => ApplyAsync(_after);

    protected override Task UndoAsync() => ApplyAsync(_before);
  }
}
