using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing.AttributeRules;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal static partial class RevUtils
  {
    /// <summary>The active attribute rules pane, or null when the active pane shows no table's rules.</summary>
    internal static IAttributeRulesPane GetRulesPaneViewModel()
    {
      return FrameworkApplication.Panes?.ActivePane as IAttributeRulesPane;
    }

    /// <summary>
    /// The table's fields a rule can pick: those of the given types (all types when no filter is given), leaving out,
    /// when <paramref name="excludeSystemFields"/>, the fields the geodatabase keeps itself (the object ID, the editor
    /// tracking fields, and a feature class's shape, area and length fields). An empty list for a table without fields.
    /// </summary>
    internal static List<Field> GetCommonFieldList(DETable table, List<esriFieldType> fieldTypeFilters, bool excludeSystemFields)
    {
      var fields = table?.Fields?.FieldArray;
      if (fields == null)
        return new List<Field>();

      var systemFields = new List<string>();
      if (excludeSystemFields)
      {
        if (table.HasOID)
          systemFields.Add(table.OIDFieldName);
        if (table.EditorTrackingEnabled)
          systemFields.AddRange(new[] { table.CreatorFieldName, table.CreatedAtFieldName, table.EditorFieldName, table.EditedAtFieldName });
        if (table is DEFeatureClass featureClass)
          systemFields.AddRange(new[] { featureClass.ShapeFieldName, featureClass.AreaFieldName, featureClass.LengthFieldName });
      }

      return fields.Where(field => field != null
                                   && (fieldTypeFilters == null || fieldTypeFilters.Contains(field.Type))
                                   && !systemFields.Contains(field.Name, StringComparer.OrdinalIgnoreCase)).ToList();
    }
  }
}
