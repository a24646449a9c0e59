/*
 * Lists the field names a renderer reads, so they can be requested as subfields. Each renderer
 * type contributes its own fields: all unique value fields, the dictionary field map values that
 * exist in the feature class, or the single class breaks or proportional field. Simple renderers,
 * null and other types give an empty list.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForRenderer
    {
        internal static List<string> GetSubFields(this CIMRenderer renderer, FeatureClassDefinition featureClassDefinition)
        {
            var nameList = new List<string>();
            if (renderer is CIMSimpleRenderer)
                return nameList;

            var uniqueValueRenderer = renderer as CIMUniqueValueRenderer;
            // Every unique value field is requested when the renderer lists several.
            if (uniqueValueRenderer != null && uniqueValueRenderer.Fields.Any())
                nameList.AddRange(uniqueValueRenderer.Fields);

            var dictionaryRenderer = renderer as CIMDictionaryRenderer;
            // Dictionary fields are added only when a definition is supplied, and names that
            // FindField cannot locate, where it returns -1, are skipped.
            if (dictionaryRenderer != null && featureClassDefinition != null)
            {
                foreach (var pair in dictionaryRenderer.FieldMap)
                {
                    var name = pair.Value;
                    if (!string.IsNullOrWhiteSpace(name) && featureClassDefinition.FindField(name) > -1)
                        nameList.Add(name);
                }
            }

            var classBreaksRenderer = renderer as CIMClassBreaksRenderer;
            if (classBreaksRenderer != null)
                nameList.Add(classBreaksRenderer.Field);

            var proportionRenderer = renderer as CIMProportionalRenderer;
            if (proportionRenderer != null)
                nameList.Add(proportionRenderer.Field);

            // Duplicates are not removed.
            return nameList;
        }
    }
}
