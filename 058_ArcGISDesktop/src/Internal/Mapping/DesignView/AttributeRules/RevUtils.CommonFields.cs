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

    /// <summary>The open attribute rules view of the workspace's table; null when none is open.</summary>
    internal static AttributeRulesPaneViewModel GetRulesPaneViewModel(WorkspaceViewModel workspace, string key)
    {
      return FrameworkApplication.Panes?.OfType<AttributeRulesPaneViewModel>().FirstOrDefault(pane => pane.ParentWorkspace == workspace && pane.Key == key);
    }

    /// <summary>
    /// Whether the rules can compare the field's values: not a field of <paramref name="ignoreFields"/> (ignoring case), nor, as the
    /// flags ask, an object ID or a GUID/global ID field, a field of the newer types (big integer, date only, time only, timestamp
    /// offset) or a feature class's shape, area or length field. False for a missing table or field.
    /// </summary>
    internal static bool IsComparableField(DETable table, Field field, bool ignoreOID, bool ignoreGUID, bool compareNewFieldTypes32, List<string> ignoreFields)
    {
      if (table == null || field == null || ignoreFields.Contains(field.Name, StringComparer.OrdinalIgnoreCase))
        return false;
      if (ignoreGUID && field.Type is esriFieldType.esriFieldTypeGUID or esriFieldType.esriFieldTypeGlobalID)
        return false;
      if (ignoreOID && field.Type == esriFieldType.esriFieldTypeOID)
        return false;
      if (!compareNewFieldTypes32 && field.Type is esriFieldType.esriFieldTypeBigInteger or esriFieldType.esriFieldTypeDateOnly
            or esriFieldType.esriFieldTypeTimeOnly or esriFieldType.esriFieldTypeTimestampOffset)
        return false;
      if (table is DEFeatureClass featureClass)
      {
        string area = featureClass.ShapeType == mitaDorType.mitaDorPolygon ? featureClass.AreaFieldName : "";
        string length = featureClass.ShapeType is mitaDorType.mitaDorPolygon or mitaDorType.mitaDorPolyline ? featureClass.LengthFieldName : "";
        if (field.Name == featureClass.ShapeFieldName || field.Name == area || field.Name == length)
          return false;
      }
      return true;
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
