/*
 * Describes an extended property table by its name and link field, with a list of its fields, each
 * given as a name, an alias and an integer field type.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    internal class ExtPropertyTableInfo
    {
        public string TableName { get; internal set; }

        public string LinkField { get; internal set; }

        public List<ExtPropertyInfo> FieldList { get; internal set; }
    }

    internal class ExtPropertyInfo
    {
        public string FieldName { get; internal set; }

        public string FieldAlias { get; internal set; }

        public int FieldType { get; internal set; }
    }
}
