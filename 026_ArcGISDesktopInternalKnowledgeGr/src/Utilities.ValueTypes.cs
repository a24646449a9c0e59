/*
 * Translates knowledge graph value kinds into geodatabase field types and back between the two
 * graph value enums, then uses those types to check and format range-domain bounds and to coerce
 * loose values into DateTime or double. The property-name helpers gather every property name that
 * the data model holds for the entity and relationship types in a distinct list, and add the names
 * being edited in memory, to find a clash or build a unique name. The display-expression overloads
 * resolve which property names an entity or relationship, fall back to one chosen from the value's
 * own keys when the model gives none, and then read and format that property's value. A few small
 * helpers close popups, pull the first or last cell of a WPF DataGrid row, and read a member name
 * from a lambda.
 */
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using esriDataSourcesGDB;
using quaraRel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        #region Type conversion functions between 2 different GraphValueDataType arcgis objects.
        /// <summary>
        /// One-to-one mapping by member name from the "Map" enum to the plain graph value enum; the
        /// reverse function below mirrors it, so a value that has a partner in both survives a
        /// round trip unchanged.
        /// </summary>
        internal static esriGraphDataValueType Convert_esriGraphDataValueTypeMap_to_esriGraphDataValueType(esriGraphDataValueTypeMap type)
        {
            switch (type)
            {
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Array: return esriGraphDataValueType.esriGraphDataValueTypeArray;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Blob: return esriGraphDataValueType.esriGraphDataValueTypeBlob;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Bool: return esriGraphDataValueType.esriGraphDataValueTypeBool;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Date: return esriGraphDataValueType.esriGraphDataValueTypeDate;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_DateTime: return esriGraphDataValueType.esriGraphDataValueTypeDateTime;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Double: return esriGraphDataValueType.esriGraphDataValueTypeDouble;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Duration: return esriGraphDataValueType.esriGraphDataValueTypeDuration;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Entity: return esriGraphDataValueType.esriGraphDataValueTypeEntity;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Float: return esriGraphDataValueType.esriGraphDataValueTypeFloat;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Geometry: return esriGraphDataValueType.esriGraphDataValueTypeGeometry;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Integer: return esriGraphDataValueType.esriGraphDataValueTypeInteger;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_LocalDateTime: return esriGraphDataValueType.esriGraphDataValueTypeLocalDateTime;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_LocalTime: return esriGraphDataValueType.esriGraphDataValueTypeLocalTime;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Object: return esriGraphDataValueType.esriGraphDataValueTypeObject;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Null: return esriGraphDataValueType.esriGraphDataValueTypeNull;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Path: return esriGraphDataValueType.esriGraphDataValueTypePath;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Relationship: return esriGraphDataValueType.esriGraphDataValueTypeRelationship;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_String: return esriGraphDataValueType.esriGraphDataValueTypeString;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Time: return esriGraphDataValueType.esriGraphDataValueTypeTime;
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_UNKNOWN: //sometimes it is blank, so return UNKNOWN
                // Any enum value without its own case, including undefined integers cast to the
                // enum, lands here and becomes UNKNOWN instead of throwing.
                default: return esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN;
                // Still reachable although it follows default: C# matches switch labels by value,
                // not by their order.
                case esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_UUID: return esriGraphDataValueType.esriGraphDataValueTypeUUID;
            }
        }

        /// <summary>
        /// Inverse of the conversion above, with the same UNKNOWN fallback for unlisted or
        /// undefined values.
        /// </summary>
        internal static esriGraphDataValueTypeMap Convert_esriGraphDataValueType_to_esriGraphDataValueTypeMap(esriGraphDataValueType type)
        {
            switch (type)
            {
                case esriGraphDataValueType.esriGraphDataValueTypeArray: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Array;
                case esriGraphDataValueType.esriGraphDataValueTypeBlob: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Blob;
                case esriGraphDataValueType.esriGraphDataValueTypeBool: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Bool;
                case esriGraphDataValueType.esriGraphDataValueTypeDate: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Date;
                case esriGraphDataValueType.esriGraphDataValueTypeDateTime: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_DateTime;
                case esriGraphDataValueType.esriGraphDataValueTypeDouble: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Double;
                case esriGraphDataValueType.esriGraphDataValueTypeDuration: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Duration;
                case esriGraphDataValueType.esriGraphDataValueTypeEntity: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Entity;
                case esriGraphDataValueType.esriGraphDataValueTypeFloat: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Float;
                case esriGraphDataValueType.esriGraphDataValueTypeGeometry: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Geometry;
                case esriGraphDataValueType.esriGraphDataValueTypeInteger: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Integer;
                case esriGraphDataValueType.esriGraphDataValueTypeLocalDateTime: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_LocalDateTime;
                case esriGraphDataValueType.esriGraphDataValueTypeLocalTime: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_LocalTime;
                case esriGraphDataValueType.esriGraphDataValueTypeObject: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Object;
                case esriGraphDataValueType.esriGraphDataValueTypeNull: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Null;
                case esriGraphDataValueType.esriGraphDataValueTypePath: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Path;
                case esriGraphDataValueType.esriGraphDataValueTypeRelationship: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Relationship;
                case esriGraphDataValueType.esriGraphDataValueTypeString: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_String;
                case esriGraphDataValueType.esriGraphDataValueTypeTime: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_Time;
                case esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN: // sometimes it is blank, so return UNKNOWN
                default: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_UNKNOWN;
                // Reachable despite following default, since switch labels are matched by value.
                case esriGraphDataValueType.esriGraphDataValueTypeUUID: return esriGraphDataValueTypeMap.esriGraphDataValueTypeMap_UUID;
            }
        }
        #endregion

        /// <summary>
        /// True for the four date/time field kinds: Date, TimeOnly, DateOnly and TimestampOffset;
        /// every other field type gives false.
        /// </summary>
        internal static bool IsDateTimeRelatedType(esriFieldType type)
        {
            if (type == esriFieldType.esriFieldTypeDate || type == esriFieldType.esriFieldTypeTimeOnly || type == esriFieldType.esriFieldTypeDateOnly || type == esriFieldType.esriFieldTypeTimestampOffset)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same test as IsDateTimeRelatedType minus TimestampOffset, for callers that must treat
        /// offset timestamps apart from the plain DateTime-backed kinds.
        /// </summary>
        internal static bool IsDateTimeRelatedTypeExceptTimestampOffset(esriFieldType type)
        {
            if (type == esriFieldType.esriFieldTypeDate || type == esriFieldType.esriFieldTypeTimeOnly || type == esriFieldType.esriFieldTypeDateOnly)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gives the widest bounds a numeric field type can hold; the boxed types differ by case
        /// (double, long, short, int), so callers should compare through Convert rather than by
        /// casting.
        /// </summary>
        internal static (object minimum, object maximum) CalculateMinMax(esriFieldType ft)
        {
            switch (ft)
            {
                case esriFieldType.esriFieldTypeDouble:
                    return (double.MinValue, double.MaxValue);
                case esriFieldType.esriFieldTypeSingle:
                    // Single bounds are widened to double so both tuple items box as double;
                    // float.MaxValue converts to double exactly.
                    return ((double)float.MinValue, (double)float.MaxValue);
                case esriFieldType.esriFieldTypeBigInteger:
                    return (long.MinValue, long.MaxValue);
                case esriFieldType.esriFieldTypeSmallInteger:
                    // Int16 boxes as short here, not int, so an (int) unboxing cast on these
                    // bounds would throw.
                    return (Int16.MinValue, Int16.MaxValue);
                // Every type not named above, Integer included, gets the 32-bit int range.
                default: // other ETWs only use short and long
                    return (int.MinValue, int.MaxValue);
            }
        }

        /// <summary>
        /// Returns true when the value lies inside [minimum, maximum], both ends inclusive, after
        /// converting all three to the CLR type that matches the domain's field type.
        /// </summary>
        internal static bool ValidateRangeDomain(object _value, SupportedEsriFieldType _domainDataType, object _minimum, object _maximum)
        {
            bool bValid = true;
            // A null or DBNull value, or a missing bound, counts as valid, so an empty field or an
            // open domain never fails the check.
            if (_value == null || _value is DBNull || _minimum == null || _maximum == null)
                return bValid;
            switch (_domainDataType)
            {
                case SupportedEsriFieldType.BigInteger:
                    // Convert.ToInt64 throws on non-numeric text or on a value beyond the long
                    // range, and that exception is not caught here.
                    bValid = (Convert.ToInt64(_value) >= Convert.ToInt64(_minimum) && Convert.ToInt64(_value) <= Convert.ToInt64(_maximum));
                    break;
                case SupportedEsriFieldType.Integer:
                    // A value too large for int, for example 3,000,000,000, makes Convert.ToInt32
                    // throw OverflowException rather than return false.
                    bValid = (Convert.ToInt32(_value) >= Convert.ToInt32(_minimum) && Convert.ToInt32(_value) <= Convert.ToInt32(_maximum));
                    break;
                case SupportedEsriFieldType.Double:
                    bValid = (Convert.ToDouble(_value) >= Convert.ToDouble(_minimum) && Convert.ToDouble(_value) <= Convert.ToDouble(_maximum));
                    break;
                case SupportedEsriFieldType.SmallInteger:
                    bValid = (Convert.ToInt16(_value) >= Convert.ToInt16(_minimum) && Convert.ToInt16(_value) <= Convert.ToInt16(_maximum));
                    break;
                case SupportedEsriFieldType.Single:
                    bValid = (Convert.ToSingle(_value) >= Convert.ToSingle(_minimum) && Convert.ToSingle(_value) <= Convert.ToSingle(_maximum));
                    break;
                case SupportedEsriFieldType.Date:
                    // These are unboxing casts, so value and bounds must already be boxed
                    // DateTime; any other type throws InvalidCastException.
                    bValid = ((DateTime)_value >= (DateTime)_minimum && (DateTime)_value <= (DateTime)_maximum);
                    break;
                case SupportedEsriFieldType.DateOnly:
                    // Only the calendar day is compared, so a value of 5 Jan 23:59 still passes a
                    // maximum of 5 Jan 00:00.
                    bValid = (((DateTime)_value).Date >= ((DateTime)_minimum).Date && ((DateTime)_value).Date <= ((DateTime)_maximum).Date);
                    break;
                case SupportedEsriFieldType.TimeOnly:
                    // Only the time of day is compared and the date parts are ignored: with bounds
                    // 08:00 and 17:00, a value at 12:30 on any date is valid.
                    bValid = (((DateTime)_value).TimeOfDay >= ((DateTime)_minimum).TimeOfDay && ((DateTime)_value).TimeOfDay <= ((DateTime)_maximum).TimeOfDay);
                    break;
                // Field types with no range semantics, such as text or GUID, keep the initial
                // true.
                default:
                    break;
            }
            return bValid;
        }

        /// <summary>
        /// Renders a domain bound as text for display, picking the conversion and format from the
        /// domain's field type.
        /// </summary>
        internal static string GetFormattedMinMaxValue(object value, SupportedEsriFieldType dataType)
        {
            // Stays empty for field types with no case below, so callers get "" rather than null.
            string minMaxValue = string.Empty;
            switch (dataType)
            {
                case SupportedEsriFieldType.BigInteger:
                    minMaxValue = Convert.ToInt64(value).ToString();
                    break;
                case SupportedEsriFieldType.Integer:
                    minMaxValue = Convert.ToInt32(value).ToString();
                    break;
                case SupportedEsriFieldType.Double:
                    // Numeric ToString() with no arguments uses the current culture, so 1.5 shows
                    // as "1,5" under a comma-decimal culture.
                    minMaxValue = Convert.ToDouble(value).ToString();
                    break;
                case SupportedEsriFieldType.SmallInteger:
                    minMaxValue = Convert.ToInt16(value).ToString();
                    break;
                case SupportedEsriFieldType.Single:
                    minMaxValue = Convert.ToSingle(value).ToString();
                    break;
                case SupportedEsriFieldType.Date:
                    // Unboxing cast: value must be a boxed DateTime or this throws; the three date
                    // cases differ only in which format-string helper they use.
                    minMaxValue = ((DateTime)value).ToString(GetFormatStringForDateTime());
                    break;
                case SupportedEsriFieldType.DateOnly:
                    minMaxValue = ((DateTime)value).ToString(GetFormatStringForDateOnly());
                    break;
                case SupportedEsriFieldType.TimeOnly:
                    minMaxValue = ((DateTime)value).ToString(GetFormatStringForTimeOnly());
                    break;
                // Unsupported field types return the empty string set above.
                default:
                    break;
            }
            return minMaxValue;
        }

        /// <summary>
        /// Treats C# null and DBNull.Value alike, so database nulls and missing values follow the
        /// same path.
        /// </summary>
        internal static bool IsValueNull(object value)
        {
            return (value == null || DBNull.Value.Equals(value));
        }

        /// <summary>
        /// Coerces many value shapes to a DateTime and returns null for null, DBNull or anything
        /// that cannot be read as a date; the checks run in order, so a boxed long is read as epoch
        /// milliseconds before any numeric handling.
        /// </summary>
        internal static DateTime? AsDate(object val)
        {
            if (val == null || Equals(val, DBNull.Value))
                return null;

            // A DateTime is returned unchanged, keeping its Kind.
            if (val is DateTime dtVal)
                return dtVal;

            // We normalize DateTime, DateOnly, TimeOnly to the same date; 1899-12-31 00:00:00
            // DateTime, TimeOnly, and DateOnly can all exist on their own, but they are stored as DateTime with a base date of 1899-12-31
            if (val is DateOnly dateVal)
                return dateVal.ToDateTime(TimeOnly.MinValue);

            // Attaches the time of day to DateOnly.MinValue, so 14:30 becomes 0001-01-01 14:30:00.
            if (val is TimeOnly timeVal)
                return DateOnly.MinValue.ToDateTime(timeVal);

            if (val is long) // time stored in milliseconds
            {
                long longVal = (long)val;
                // Milliseconds since the Unix epoch: 0 gives 1970-01-01 00:00:00 and 86,400,000
                // gives 1970-01-02. The result holds the UTC clock time with Unspecified Kind, and
                // an out-of-range long throws here, outside any try.
                return DateTimeOffset.FromUnixTimeMilliseconds(longVal).DateTime;
            }

            // Values that are not long but read as numbers, such as int, double, decimal or
            // numeric text, are taken as OLE Automation dates (days since 1899-12-30); so int 1
            // means 1899-12-31, not one millisecond.
            double? dVal = AsDouble(val);
            if (dVal != null)
            {
                double oa = dVal ?? 0.0;
                // FromOADate throws for values outside its supported range; that case becomes null
                // instead of an exception.
                try { return DateTime.FromOADate(oa); } catch (Exception) { return null; }
            }
            else
            {
                // Non-numeric text such as "2024-01-05" is parsed by Convert.ToDateTime using the
                // current culture; failures return null.
                try { return Convert.ToDateTime(val); } catch (Exception) { return null; }
            }
        }

        /// <summary>
        /// Reads a double from a boxed number or from text. With invariant set, parsing ignores the
        /// current culture, so "1.5" always means one and a half; otherwise the current culture
        /// decides the decimal separator.
        /// </summary>
        internal static double? AsDouble(object o, bool invariant = false)
        {
            // Checked before the null test, since a boxed double is returned as is with no string
            // round trip.
            if (o is double doubleValue)
                return doubleValue;

            if (IsValueNull(o))
                return null;

            var s = o?.ToString();
            // Blank text, or text equal to the localized Resources.Null display string, means no
            // value rather than a parse failure.
            if (string.IsNullOrWhiteSpace(s) || s == Resources.Null)
                return null;

            if (invariant)
            {
                // NumberStyles.Any also accepts currency symbols, thousands separators,
                // parentheses for negatives and exponents.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var d))
                    return d;
            }
            else
            {
                // This overload uses the current culture with Float and AllowThousands styles.
                if (double.TryParse(s, out var d))
                    return d;
            }

            try
            {
                // Last resort for values whose text does not parse but which IConvertible can
                // still turn into a double, for example a boolean true gives 1.0; anything else
                // ends as null.
                return invariant ? Convert.ToDouble(o, CultureInfo.InvariantCulture) : Convert.ToDouble(o);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the 16-pixel arrow image matching the relationship's direction, for display next
        /// to the relationship.
        /// </summary>
        internal static object ConvertRelationshipDirectionToSymbol(RelationshipDirection direction)
        {
            switch (direction)
            {
                case RelationshipDirection.OriginToDestination: return GetImage("RelationshipForward16");
                case RelationshipDirection.DestinationToOrigin: return GetImage("RelationshipBackward16");
                // Undirected relationships, and any value not listed, get no symbol, so callers
                // must accept null.
                case RelationshipDirection.Undirected:
                default: return null;
            }
        }

        /// <summary>
        /// Returns a unique property name based as entered, or adds a suffix until the name is unique in the data connection, distinctList or the instance properties(that are currently being edited)
        /// </summary>
        public static async Task<string> GetUniquePropertyNameAsync(CIMWorkspaceConnection dataConnection, string sourceName, List<QueryResultValue_NamedObject> distinctList, List<InstanceProperty> instanceProperties)
        {
            // The data-model read runs through QueuedTask.Run, the ArcGIS Pro worker queue, and
            // the caller awaits it.
            HashSet<string> names = await QueuedTask.Run(() => GetDataModelPropertyNames(dataConnection, distinctList));

            // Every instance property is added whatever its IsEditing state, so a name typed into
            // another row blocks the candidate too; instanceProperties must not be null.
            foreach (var prop in instanceProperties)
                names.Add(prop.Name); // add the in memory changes of property names currently being editted

            if (!names.Contains(sourceName))
                return sourceName;

            // Suffixes count up from 1 until a free name appears: with "Age" and "Age1" taken, the
            // result is "Age2". The HashSet uses case-sensitive ordinal matching, so "age" does
            // not clash with "Age".
            var count = 0;
            var displayName = sourceName;
            while (names.Contains(displayName))
                displayName = $"{sourceName}{++count}";
            return displayName;
        }

        /// <summary>
        /// Get all data model Property Names (for all ETWs, ignore types)
        /// </summary>
        public static HashSet<string> GetDataModelPropertyNames(CIMWorkspaceConnection dataConnection, List<QueryResultValue_NamedObject> distinctList)
        {
            // Names from every listed type go into one set, so a name defined on any entity or
            // relationship type counts as taken for all.
            HashSet<string> ret = new HashSet<string>();
            if (distinctList == null || !distinctList.Any())
                return ret;

            foreach (var qr in distinctList)
            {
                // Items whose Dataset is neither Entity nor Relationship add no names.
                if (qr.Dataset == KnowledgeGraphItemType.Entity)
                {
                    foreach (IGraphProperty prop in DataModelHelper.GetEntityPropertiesNameAndType(qr.Type, dataConnection, false))
                        ret.Add(prop.Name);
                }
                else if (qr.Dataset == KnowledgeGraphItemType.Relationship)
                {
                    foreach (IGraphProperty prop in DataModelHelper.GetRelationshipPropertiesNameAndType(qr.Type, dataConnection))
                        ret.Add(prop.Name);
                }
            }
            return ret;
        }

        /// <summary>
        /// Check whether the name exists
        /// </summary>
        public static async Task<bool> PropertyNameExists(CIMWorkspaceConnection dataConnection, string name, List<QueryResultValue_NamedObject> distinctList, List<InstanceProperty> instanceProperties)
        {
            // Unlike GetUniquePropertyNameAsync, this skips properties with IsEditing set, so the
            // property being renamed is not matched against its own in-memory name; the lookup is
            // case-sensitive.
            HashSet<string> names = await QueuedTask.Run(() => GetDataModelPropertyNames(dataConnection, distinctList));

            //add the in memory changes of property names currently being editted
            foreach (var prop in instanceProperties)
                if (!prop.IsEditing)
                    names.Add(prop.Name);

            return names.Contains(name);
        }


        /// <summary>
        /// Retrieves the name of the property from the lambda expression
        /// </summary>
        /// <typeparam name="T">The type of the property</typeparam>
        /// <param name="property">The lambda expression</param>
        /// <returns></returns>
        public static string GetPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            System.Linq.Expressions.MemberExpression member;
            // A Convert node wraps the member access when the lambda boxes or converts its result,
            // for example a value-type property passed where the expression is typed as object; a
            // body that is not a member access throws InvalidCastException.
            if (property.Body is System.Linq.Expressions.UnaryExpression)
                member = (System.Linq.Expressions.MemberExpression)((System.Linq.Expressions.UnaryExpression)property.Body).Operand;
            else
                member = (System.Linq.Expressions.MemberExpression)property.Body;
            return member.Member.Name;
        }
        public static void ClosePopup()
        {
            // Closes all open popups through the ribbon library's popup service, passing an
            // unknown close reason.
            PopupControlService.CloseAllPopups(PopupCloseReason.Unknown);
        }

        /// <summary>
        /// Get the first sorted cell in the row.
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static DataGridCell GetFirstCellInRow(this DataGrid dataGrid, DataGridRow row)
        {
            // Returns null for a missing row or a grid with no columns.
            if (row == null || dataGrid.Columns.Count == 0) return null;
            // Scrolling the row and the first column into view makes the cell exist under UI
            // virtualization before it is looked up in the visual tree.
            dataGrid.ScrollIntoView(row.Item, dataGrid.Columns[0]);
            // Children[0] is the first child of the cells panel in display order. Null-conditional
            // access gives null when the row has no DataGridCellsPanel yet, or when the child is
            // not a DataGridCell.
            return WpfUtil.GetChildOfType<DataGridCellsPanel>(row)?.Children[0] as DataGridCell;
        }

        /// <summary>
        /// Get the last sorted cell in the row.
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static DataGridCell GetLastCellInRow(this DataGrid dataGrid, DataGridRow row)
        {
            // Same guards and scrolling as GetFirstCellInRow, but for the column at index Count -
            // 1.
            if (row == null || dataGrid.Columns.Count == 0) return null;
            var lastCol = dataGrid.Columns.Count - 1;
            dataGrid.ScrollIntoView(row.Item, dataGrid.Columns[lastCol]);
            // Indexing by the last column position needs the panel to hold one realized child per
            // column; with three columns this reads Children[2].
            return WpfUtil.GetChildOfType<DataGridCellsPanel>(row)?.Children[lastCol] as DataGridCell;
        }

        /// <summary>
        /// Get the expression value only.
        /// </summary>
        /// <param name="gnov"></param>
        /// <param name="dataConnection"></param>
        /// <returns></returns>
        public static string GetDisplayExpressionValue(IGraphNamedObjectValue gnov, CIMWorkspaceConnection dataConnection)
        {
            //get the display expression
            var dataset = KnowledgeGraphItemType.None;
            // Sets dataset and type from the runtime kind of the value: an entity gives its Label
            // and a relationship its TypeName; anything else leaves None and null, which sends the
            // full overload down its fallback path with no schema properties.
            string type = null;
            if (gnov is IGraphEntityValue entityType)
            {
                dataset = KnowledgeGraphItemType.Entity;
                type = entityType.Label;
            }
            else
            {
                if (gnov is IGraphRelationshipValue relType)
                {
                    dataset = KnowledgeGraphItemType.Relationship;
                    type = relType.TypeName;
                }
            }

            // Only the formatted text is kept; the raw value and the chosen property name are
            // dropped.
            return GetDisplayExpressionValue(gnov, dataConnection, dataset, type).Item1;
        }

        /// <summary>
        /// Get the expression value, raw value and display property name.
        /// </summary>
        /// <param name="gnov"></param>
        /// <param name="dataConnection"></param>
        /// <param name="dataset"></param>
        /// <param name="typeName"></param>
        /// <param name="showDomainCodeDescription"></param>
        /// <param name="domainDict"></param>
        /// <returns></returns>
        public static (string expressionValue, object rawValue, string displayPropertyName) GetDisplayExpressionValue(IGraphNamedObjectValue gnov, CIMWorkspaceConnection dataConnection, KnowledgeGraphItemType dataset, string typeName, bool showDomainCodeDescription = false, Dictionary<String, DomainDataHolder> domainDict = null)
        {
            // A missing connection or value yields three nulls instead of throwing.
            if (dataConnection == null || gnov == null)
            {
                return (null, null, null);
            }
            string displayExp = null;
            // Failures while reading the display property from the data model are swallowed,
            // leaving displayExp null so the fallback below picks a property instead.
            try
            {
                if (KnowledgeGraphItemType.Entity == dataset)
                {
                    displayExp = DataModelHelper.GetEntityDisplayProperty(dataConnection, typeName);
                }
                else if (KnowledgeGraphItemType.Relationship == dataset)
                {
                    displayExp = DataModelHelper.GetRelationshipDisplayProperty(dataConnection, typeName);
                }
            }
            catch
            {
            }

            // With no display property defined, or the lookup failed, one is chosen from the keys
            // this particular value actually carries.
            if (displayExp == null) //try to assign something
            {
                // The three out arrays are parallel: element i of each holds the key, value and
                // graph value type of one property.
                gnov.GetAllWithDataType(out var propKeys, out var objectValues, out var graphDataValueTypes);
                var properties = new List<DataModelHelper.DMPropWrapper>();

                var dsetProperties = new List<IGraphProperty>();
                // Schema properties stay an empty list when the dataset is neither Entity nor
                // Relationship, so every key is then typed from its runtime value alone.
                if (KnowledgeGraphItemType.Entity == dataset)
                {
                    dsetProperties = DataModelHelper.GetEntityPropertiesNameAndType(typeName, dataConnection, false);
                }
                else if (KnowledgeGraphItemType.Relationship == dataset)
                {
                    dsetProperties = DataModelHelper.GetRelationshipPropertiesNameAndType(typeName, dataConnection);
                }

                for (int i = 0; i < propKeys.Length; i++)
                {
                    // Looked up by name in the data model; FirstOrDefault returns null when a
                    // returned key is not in the schema, and the schema type is then left
                    // unset for that key.
                    esriFieldType? typeInDataMode = null;
                    // Skipping the lookup on an empty or null schema list leaves typeInDataMode
                    // null, so MapObjectTypeToFieldType relies only on the returned value and its
                    // graph type.
                    if (dsetProperties != null && dsetProperties.Any())
                    {
                        // string.Equals with two arguments is ordinal and case-sensitive, so a key
                        // must match the schema name exactly.
                        typeInDataMode = dsetProperties.FirstOrDefault(t => string.Equals(t.Name, propKeys.GetValue(i).ToString()))?.Type;
                    }
                    // Each key is paired with a field type, preferring the schema type where
                    // MapObjectTypeToFieldType allows it, so GetFallbackDisplayProperty can choose
                    // by type.
                    properties.Add(new DataModelHelper.DMPropWrapper(propKeys.GetValue(i).ToString(), MapObjectTypeToFieldType(objectValues.GetValue(i), (esriGraphDataValueType)graphDataValueTypes.GetValue(i), typeInDataMode)));
                }

                displayExp = DataModelHelper.GetFallbackDisplayProperty(properties, null);
            }

            //get the value
            object rawVal = null;
            esriGraphDataValueType dataType = esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN;
            // Reads the chosen property's value and graph type from the same object; displayExp is
            // passed even when the steps above left it null.
            gnov.QueryValueAndDataType(displayExp, out rawVal, out dataType);


            // The raw value is formatted by graph type before any domain lookup.
            string expValue = QueryResultRow.GetValue_NoNamedObjects(rawVal, dataType).ToString("D");
            // When showDomainCodeDescription is set and domainDict has a domain for this property,
            // the helper may replace the coded value text with its description; otherwise expValue
            // passes through.
            expValue = DisplayExpressionHelper.DisplayExpressionFromDomain(showDomainCodeDescription, domainDict, displayExp, rawVal, expValue);

            return (expValue, rawVal, displayExp);
        }



        /// <summary>
        /// Maps an object to a field type based on the esriGraphDataValueType or the provided nullable esriFieldType.
        /// </summary>
        /// <param name="o">The object to map.</param>
        /// <param name="esriGraphDataValueType">The esriGraphDataValueType of the object.</param>
        /// <param name="typeInDataMode">The nullable esriFieldType of the object.</param>
        /// <returns>The mapped esriFieldType.</returns>
        public static esriFieldType MapObjectTypeToFieldType(object o, esriGraphDataValueType esriGraphDataValueType, esriFieldType? typeInDataMode)
        {
            // Null and DBNull carry no runtime type, so the schema type wins when known and
            // otherwise text is assumed.
            if (Utilities.IsValueNull(o))
            {
                // We don't know what the type is and there is no schema override
                if (!typeInDataMode.HasValue)
                    return esriFieldType.esriFieldTypeString;
                else
                    return typeInDataMode.Value;
                // Note: Our GraphTable promoter will remove these types because we don't know what they are, but we can determine the arcgis type from the Data Model in some cases.
            }
            // A known graph value type decides the field type before the CLR type of the value is
            // consulted.
            switch (esriGraphDataValueType)
            {
                case esriGraphDataValueType.esriGraphDataValueTypeString: return esriFieldType.esriFieldTypeString;
                case esriGraphDataValueType.esriGraphDataValueTypeFloat: return esriFieldType.esriFieldTypeSingle;
                case esriGraphDataValueType.esriGraphDataValueTypeDouble: return esriFieldType.esriFieldTypeDouble;
                // Graph local date-times map to the plain Date field type, while zoned DateTime
                // values map to TimestampOffset below.
                case esriGraphDataValueType.esriGraphDataValueTypeLocalDateTime: return esriFieldType.esriFieldTypeDate;
                case esriGraphDataValueType.esriGraphDataValueTypeGeometry: return esriFieldType.esriFieldTypeGeometry;
                case esriGraphDataValueType.esriGraphDataValueTypeUUID: return esriFieldType.esriFieldTypeGUID;
                case esriGraphDataValueType.esriGraphDataValueTypeDate: return esriFieldType.esriFieldTypeDateOnly;
                case esriGraphDataValueType.esriGraphDataValueTypeLocalTime: return esriFieldType.esriFieldTypeTimeOnly;
                case esriGraphDataValueType.esriGraphDataValueTypeDateTime:
                    return esriFieldType.esriFieldTypeTimestampOffset;
                // Integer graph values take the schema's field type when one was found, so a
                // property declared as SmallInteger or BigInteger keeps that width; without a
                // schema type, Integer is the default.
                case esriGraphDataValueType.esriGraphDataValueTypeInteger:
                    if (typeInDataMode.HasValue)
                        return typeInDataMode.Value;
                    return esriFieldType.esriFieldTypeInteger;

                // Graph types with no case above, such as Bool, Blob, Array, Entity, Relationship
                // or UNKNOWN, are typed from the CLR type of the value in the chain below.
                default: break;
            }


            // The checks run in order and the first match wins; a value matching none of them,
            // such as a bool or a byte array, ends as Blob.
            if (o is DBNull)
            {
                return esriFieldType.esriFieldTypeString;
            }
            else if (o is string)
            {
                return esriFieldType.esriFieldTypeString;
            }
            else if (o is long)
            {
                _ = (long)o;
                return esriFieldType.esriFieldTypeBigInteger;
            }
            else if (o is int)
            {
                _ = (int)o;
                return esriFieldType.esriFieldTypeInteger;
            }
            else if (o is short)
            {
                _ = (short)o;
                return esriFieldType.esriFieldTypeSmallInteger;
            }
            else if (o is double)
            {
                _ = (double)o;
                return esriFieldType.esriFieldTypeDouble;
            }
            else if (o is float)
            {
                _ = (float)o;
                return esriFieldType.esriFieldTypeSingle;
            }
            else if (o is DateTime)
            {
                _ = (DateTime)o;
                return esriFieldType.esriFieldTypeDate;
            }
            else if (o is mitaDor.IGeometry)
            {
                return esriFieldType.esriFieldTypeGeometry;
            }
            else if (o is braroZo.ITimestampOffset)
            {
                return esriFieldType.esriFieldTypeTimestampOffset;
            }
            else
            {
                return esriFieldType.esriFieldTypeBlob;
            }
        }
    }
}
