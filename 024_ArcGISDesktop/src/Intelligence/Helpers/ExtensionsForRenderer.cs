/*
 * Collects the attribute field names that a CIM renderer reads. The single extension method tests
 * the renderer against several renderer types in turn and appends the fields of whichever one
 * matches. The result may hold duplicates. It is empty for a simple renderer, a null renderer or
 * any type not tested.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForRenderer
    {
        /// <summary>
        /// Get the subfields involved when rendering
        /// </summary>
        /// <param name="renderer"></param>
        /// <returns></returns>
        internal static List<string> GetSubFields(this CIMRenderer renderer, TableDefinition tableDefinition)
        {
            var subFields = new List<string>();
            // A simple renderer contributes no fields, so the empty list is returned at once.
            if (renderer is CIMSimpleRenderer)
                return subFields;
            var unique = renderer as CIMUniqueValueRenderer;
            if (unique != null)
            {
                // Bivariate authoring keeps both fields and their normalization fields here; the
                // plain Fields list is used only when that is absent, and then all its entries.
                var bv = unique.AuthoringInfo as CIMBivariateRendererAuthoringInfo;
                if (bv != null)
                {
                    // Each field info adds its field and, when set, its normalization field, so a
                    // normalization field shared by two entries appears twice.
                    foreach (var attribute in bv.FieldInfos)
                    {
                        subFields.Add(attribute.Field);
                        if (!string.IsNullOrWhiteSpace(attribute.NormalizationField))
                            subFields.Add(attribute.NormalizationField);
                    }
                }
                else if(unique.Fields.Any())
                {
                    subFields.AddRange(unique.Fields);
                }
            }

            var dictionaryRenderer = renderer as CIMDictionaryRenderer;
            // Dictionary fields are kept only when a table definition is given and FindField
            // returns an index above -1. A mapped name absent from the table is skipped, and with
            // no table nothing is added.
            if (dictionaryRenderer != null && tableDefinition != null)
            {
                for(int i = 0; i < dictionaryRenderer.FieldMap.Length; i++)
                {
                    var field = dictionaryRenderer.FieldMap[i].Value;
                    if(!string.IsNullOrWhiteSpace(field) && tableDefinition.FindField(field) > -1)
                        subFields.Add(field);
                }
            }

            // Class-breaks and proportional renderers each add their single Field as is, without
            // checking it against the table.
            var classify = renderer as CIMClassBreaksRenderer;
            if(classify != null)
            {
                subFields.Add(classify.Field);
            }

            var smartmapping = renderer as CIMProportionalRenderer;
            if(smartmapping != null)
            {
                subFields.Add(smartmapping.Field);
            }

            return subFields;
        }

    }
}
