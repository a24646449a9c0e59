using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The fields of a map member or of a data connection as field descriptions (the reports list
  /// them, group and sort on them and bind their tokens to them), field names, and the member's fields view.
  /// </summary>
  internal static class FieldUtilities
  {
    /// <summary>
    /// The member's fields as the engine describes them (called on the worker thread). Unless
    /// <paramref name="includeHiddenFields"/> is set, the fields the member hides are left out. A
    /// renderer target other than Undefined or None reads a binning layer in that target's context
    /// (its bins or its features).
    /// </summary>
    internal static FieldDescription[] GetFieldDescriptions(MapMember mapMember, bool includeHiddenFields = false, RendererTarget rendererTarget = RendererTarget.Undefined)
    {
      if (mapMember == null)
        return null;
      if (mapMember is BinningLayer binningLayer && rendererTarget != RendererTarget.Undefined && rendererTarget != RendererTarget.None)
        binningLayer.SetContext(BinningLayer.RendererTargetToContext(rendererTarget));
      return mapMember.GetFieldDescriptionsFromEngine(mapMember is StandaloneTable)
        .Where(description => includeHiddenFields || description.IsVisible).ToArray();
    }

    /// <summary>The fields of the table that a standard data connection names (called on the worker thread); null when it opens none.</summary>
    internal static FieldDescription[] GetFieldDescriptions(CIMDataConnection dataConnection)
    {
      using global::ArcGIS.Core.Data.Table table = MapMember.OpenDatasetOfDataConnection<global::ArcGIS.Core.Data.Table>(dataConnection);
      return table?.GetDefinition().GetFields()
        .Select(field => new FieldDescription(new CIMFieldDescription { FieldName = field.Name, Alias = field.AliasName, Visible = true }, field.FieldType))
        .ToArray();
    }

    internal static Task<FieldDescription[]> GetFieldDescriptionsAsync(MapMember mapMember, bool includeHiddenFields = false, RendererTarget rendererTarget = RendererTarget.Undefined) =>
      QueuedTask.Run(() => GetFieldDescriptions(mapMember, includeHiddenFields, rendererTarget));

    internal static Task<FieldDescription[]> GetFieldDescriptionsAsync(CIMDataConnection dataConnection) =>
      QueuedTask.Run(() => GetFieldDescriptions(dataConnection));

    /// <summary>Opens the fields view of the member through the mapping module's design view (no file holds a fields view: none opens).</summary>
    internal static Task OpenFieldsView(MapMember mapMember) => MappingModule.Current.OpenFieldsViewFromMapMemberAsync(mapMember);

    /// <summary>A field's name without the database, owner and table that qualify it.</summary>
    internal static string GetUnqualifiedFieldName(string fieldName)
    {
      if (string.IsNullOrEmpty(fieldName))
        return fieldName;
      int dot = fieldName.LastIndexOf('.');
      return dot < 0 ? fieldName : fieldName.Substring(dot + 1);
    }
  }
}
