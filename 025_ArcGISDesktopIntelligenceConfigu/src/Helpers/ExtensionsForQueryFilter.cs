/*
 * Rewrites a query filter's SubFields into a de-duplicated comma list, optionally translating each
 * name through a field map of pairs.
 */
using ArcGIS.Core.Data;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForQueryFilter
    {
        public static void ScrubSubFields(this QueryFilter filter, (string, string)[] sourceTableFields)
        {
            if (filter == null)
                return;

            // Every "*," is removed and blank entries are dropped. Names are not trimmed, so " A"
            // and "A" stay distinct.
            var fieldNames = filter.SubFields.Replace("*,", "")
                .Split(new string[] { "," }, System.StringSplitOptions.None)
                .Distinct()
                .Where(p => !string.IsNullOrWhiteSpace(p)).ToList();

            // if passes in with fieldMap
            if (sourceTableFields != null && sourceTableFields.Any())
            {
                var fieldsWithFieldMapApplied = new List<string>();
                for (var ndx = 0; ndx < fieldNames.Count; ndx++)
                {
                    var item = fieldNames[ndx];
                    var newFieldName = sourceTableFields.FirstOrDefault(p => string.Equals(p.Item2, item));
                    // FirstOrDefault on a value tuple returns (null, null) when nothing matches,
                    // which is why both items are tested. A name is looked up first as Item2 and
                    // then as Item1.
                    if (newFieldName.Item1 == null && newFieldName.Item2 == null)
                        newFieldName = sourceTableFields.FirstOrDefault(p => string.Equals(p.Item1, item));

                    // A found pair outputs its Item2 unless that is blank, in which case the name
                    // stays. Example: SubFields "*,A,B,A" with map [("A", "X")] gives "X,B".
                    if (newFieldName.Item1 == null && newFieldName.Item2 == null || string.IsNullOrWhiteSpace(newFieldName.Item2))
                        fieldsWithFieldMapApplied.Add(item);
                    else
                        fieldsWithFieldMapApplied.Add(newFieldName.Item2);
                }
                filter.SubFields = string.Join(",", fieldsWithFieldMapApplied);
            }
            else
                filter.SubFields = string.Join(",", fieldNames);
        }
    }
}
