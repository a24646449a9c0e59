/*
 * Builds and queries field-picker settings. Update returns a new FieldsPickerProperties for
 * feature layers and standalone tables, and null for any other map member. The other two helpers
 * check or collect the chosen field names across a set of pickers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static class ExtensionsForFieldsPickerProperties
  {
    private static readonly object _allowedFieldTypesLock = new object();
    internal static FieldsPickerProperties Update(this FieldsPickerProperties fieldsPickerProperties, MapMember mapMember, List<esriFieldType> allowedFieldTypes, bool showFieldAliases = false, bool showNone = false)
    {
      if (mapMember is ArcGIS.Desktop.Mapping.FeatureLayer || mapMember is ArcGIS.Desktop.Mapping.StandaloneTable)
      {
        var fieldsPickerPropertiesUpdate = new FieldsPickerProperties(mapMember) { UseFieldAliases = showFieldAliases, ShowNone = showNone  };
        lock (_allowedFieldTypesLock)
        {
          fieldsPickerPropertiesUpdate.FieldTypesToDisplay = allowedFieldTypes;
        }

        return fieldsPickerPropertiesUpdate;
      }

      return null;
    }

    internal static bool AreAllFieldsPickersSet(this IEnumerable<FieldsPickerProperties> fieldsPickerPropertiesEnumerable)
    {
      // An empty sequence returns true; names that are only whitespace count as unset.
      return fieldsPickerPropertiesEnumerable.All(p => !string.IsNullOrWhiteSpace(p.SelectedFieldName));
    }

    internal static List<string> GetAllSelectedFieldNames(this IEnumerable<FieldsPickerProperties> fieldsPickerPropertiesEnumerable)
    {
      // Pickers without a selection are skipped, and the input order is kept.
      return fieldsPickerPropertiesEnumerable.Where(p => !string.IsNullOrWhiteSpace(p.SelectedFieldName)).Select(f => f.SelectedFieldName).ToList();
    }
  }
}
