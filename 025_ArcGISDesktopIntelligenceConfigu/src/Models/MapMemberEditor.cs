using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal class MapMemberEditor : IMapMemberEditor
    {
        public async Task<bool> SetMapMemberFieldValue(IEditOperation editOperation, IInspector inspector, IMapMember mapMember, string fieldName, object value, long oid)
        {
            // A null or blank argument throws ArgumentNullException without a parameter name.
            if (editOperation == null || inspector == null || mapMember == null || string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentNullException();
            }

            if (oid < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(oid));
            }

            //checked the IsEditable property on the inspector, it wasn't a reliable way to determine if a field value could be set.
            //needed to use the attributes to do this.
            await inspector.LoadAsync(mapMember, oid);
            var valueToSet = GetDefaultValue(inspector, fieldName, value);
            inspector[fieldName] = valueToSet;
            editOperation.Modify(inspector);
            // Always true; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// Gets the default value of a fieldName from the inspector
        /// </summary>
        /// <param name="inspector">the inspector object with the fields and values for a row</param>
        /// <param name="fieldName">name of the field to get default value</param>
        /// <param name="value">the value previously stored for this field</param>
        public object GetDefaultValue(IInspector inspector, string fieldName, object value)
        {
            if (inspector == null || string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentNullException();
            }

            var valueToSet = value;
            // Equals(default) compares with a null object, so only a null value triggers the
            // fallback; zero or an empty string is written as given.
            if (value == null || value.Equals(default))
            {
                // The field is matched by name or alias, ignoring case; the first match wins.
                var attribute = inspector.FirstOrDefault(a => a.FieldName.Equals(fieldName, StringComparison.OrdinalIgnoreCase) || a.FieldAlias.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
                if (attribute != null)
                {
                    //IsNullable is false but the field type is not a string and DefaultValue is null.
                    //Any non string fields default value is null, so DBNull won't be set if this value is null.
                    valueToSet = attribute.IsNullable ? DBNull.Value : attribute.DefaultValue;

                    //IsNullable is false but nothing is prefilled into the default value property of the field and the field is a string field, just set a string.empty value
                    if (!attribute.IsNullable && valueToSet == DBNull.Value && attribute.FieldType == ArcGIS.Core.Data.FieldType.String)
                    {
                        valueToSet = string.Empty;
                    }
                }
            }

            return valueToSet;
        }
    }
}
