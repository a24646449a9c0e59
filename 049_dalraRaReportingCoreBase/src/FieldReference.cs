using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Names a field of a data table, written "table.field", or "field" for the report's main
    /// table. Names compare ignoring case, as data table columns do.
    /// </summary>
    public struct FieldReference : IEquatable<FieldReference>
    {
        public static readonly FieldReference Empty = new FieldReference();

        /// <summary>
        /// A field of the main table.
        /// </summary>
        public FieldReference(string name)
            : this(null, name)
        {
        }

        public FieldReference(string table, string name)
        {
            Table = table;
            Name = name;
        }

        /// <summary>
        /// The table name; null when the reference names no table.
        /// </summary>
        public string Table { get; set; }

        public string Name { get; set; }

        public bool IsEmpty => string.IsNullOrEmpty(Name);

        /// <summary>
        /// Parses "table.field" or "field"; null or empty text gives <see cref="Empty"/>.
        /// </summary>
        public static FieldReference Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Empty;
            }
            int dot = text.IndexOf('.');
            if (dot < 0)
            {
                return new FieldReference(null, text);
            }
            return new FieldReference(text.Substring(0, dot), text.Substring(dot + 1));
        }

        /// <summary>
        /// Reads the field that an element holds in its DataTable and FieldName properties; the
        /// table is inherited from the template's main table when the element sets none.
        /// </summary>
        public static FieldReference Get(ReportElement element)
        {
            return Get(element, FieldObject.DataTableProperty, FieldObject.FieldNameProperty);
        }

        public static FieldReference Get(ReportElement element, ReportProperty tableProperty, ReportProperty nameProperty)
        {
            return new FieldReference((string)element.GetValue(tableProperty), (string)element.GetValue(nameProperty));
        }

        public static void Set(ReportElement element, FieldReference value)
        {
            Set(element, FieldObject.DataTableProperty, FieldObject.FieldNameProperty, value);
        }

        /// <summary>
        /// A reference without a table clears the element's own table, so it inherits one again.
        /// </summary>
        public static void Set(ReportElement element, ReportProperty tableProperty, ReportProperty nameProperty, FieldReference value)
        {
            if (string.IsNullOrEmpty(value.Table))
                element.ClearValue(tableProperty);
            else
                element.SetValue(tableProperty, value.Table);
            element.SetValue(nameProperty, value.Name);
        }

        /// <summary>
        /// The field as written in a template: with the table only when the element sets one itself.
        /// </summary>
        public static string GetLocal(ReportElement element)
        {
            return GetLocal(element, FieldObject.DataTableProperty, FieldObject.FieldNameProperty);
        }

        public static string GetLocal(ReportElement element, ReportProperty tableProperty, ReportProperty nameProperty)
        {
            var table = element.GetLocalValue(tableProperty) as string;
            var name = (string)element.GetValue(nameProperty);
            return new FieldReference(table, name).ToString();
        }

        public bool Equals(FieldReference other)
        {
            return string.Equals(Table ?? "", other.Table ?? "", StringComparison.OrdinalIgnoreCase)
                && string.Equals(Name ?? "", other.Name ?? "", StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is FieldReference other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Table ?? "") ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Name ?? "");
        }

        public static bool operator ==(FieldReference a, FieldReference b) => a.Equals(b);

        public static bool operator !=(FieldReference a, FieldReference b) => !a.Equals(b);

        public override string ToString()
        {
            return string.IsNullOrEmpty(Table) ? Name ?? "" : Table + "." + Name;
        }
    }
}
