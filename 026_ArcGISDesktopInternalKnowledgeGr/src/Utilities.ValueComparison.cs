/*
 * Gathers static helpers for knowledge graph views: mapping and comparing field values by field
 * type, converting raw input into typed values, and checking or cleaning type and object names.
 * Several checks run on QueuedTask and ask KnowledgeGraphModule whether a name is an SQL keyword.
 * CheckHaveEditsAffectedTargetLinkChart and IsConnectedToPortalWithKGS read data connections on
 * QueuedTask to tie edits or a connection to a link chart's service or to a portal host. The WPF
 * helpers realize DataGrid rows and cells on demand through GetCell, which SelectRowByIndex and
 * the PropertiesGrid cursor helpers build on. No fields are shared between the methods in this
 * file.
 */
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        /// <summary>
        /// Maps a field type to the graph value type that stores it. All four integer-like types,
        /// OID included, collapse to Integer, and GUID and GlobalID both become UUID. Date maps to
        /// LocalDateTime, while TimestampOffset maps to DateTime. Any type without a case, such as
        /// Raster, returns UNKNOWN rather than throwing.
        /// </summary>
        public static esriDataSourcesGDB.esriGraphDataValueType MapFieldTypeToDataType(quaraRel.esriFieldType fieldType)
        {
            switch (fieldType)
            {
                case quaraRel.esriFieldType.esriFieldTypeSmallInteger:
                case quaraRel.esriFieldType.esriFieldTypeInteger:
                case quaraRel.esriFieldType.esriFieldTypeOID:
                case quaraRel.esriFieldType.esriFieldTypeBigInteger:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeInteger;
                case quaraRel.esriFieldType.esriFieldTypeSingle:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeFloat;
                case quaraRel.esriFieldType.esriFieldTypeDouble:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeDouble;
                case quaraRel.esriFieldType.esriFieldTypeString:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeString;
                case quaraRel.esriFieldType.esriFieldTypeDate:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeLocalDateTime;
                case quaraRel.esriFieldType.esriFieldTypeGeometry:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeGeometry;
                case quaraRel.esriFieldType.esriFieldTypeBlob:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeBlob;
                case quaraRel.esriFieldType.esriFieldTypeGUID:
                case quaraRel.esriFieldType.esriFieldTypeGlobalID:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeUUID;
                case quaraRel.esriFieldType.esriFieldTypeDateOnly:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeDate;
                case quaraRel.esriFieldType.esriFieldTypeTimeOnly:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeLocalTime;
                case quaraRel.esriFieldType.esriFieldTypeTimestampOffset:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeDateTime;
                default:
                    return esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN;
            }
        }

        /// <summary>
        /// Returns true as soon as one edited member is a layer or standalone table inside a
        /// KnowledgeGraphLayer whose service URI equals the link chart's. The member loop runs on
        /// QueuedTask because it reads layer containers and data connections. A null editArgs, or
        /// an edit event with nothing relevant, returns false without touching the queue.
        /// </summary>
        public static async Task<bool> CheckHaveEditsAffectedTargetLinkChart(EditCompletedEventArgs editArgs, LinkChart targetLinkChart)
        {
            bool isLinkChartAffected = false;
            // Save, Redo and Undo completions count as edits even when the Creates, Deletes and
            // Modifies collections are all empty.
            if (editArgs is not null && (editArgs.Creates.IsEmpty == false || editArgs.Deletes.IsEmpty == false || editArgs.Modifies.IsEmpty == false || editArgs.CompletedType == EditCompletedType.Save || editArgs.CompletedType == EditCompletedType.Redo || editArgs.CompletedType == EditCompletedType.Undo))
            {
                //Only invoked if there are edits
                await QueuedTask.Run(() =>
                {
                    //Check map members
                    foreach (MapMember gdbMember in editArgs.Members)
                    {
                        CIMDataConnection connection = null;
                        Layer gdbLayer = gdbMember as Layer;
                        // Only members whose direct Container is a KnowledgeGraphLayer are
                        // checked. Other layers and tables leave connection null and are skipped.
                        if (gdbLayer is not null && gdbLayer.Container is KnowledgeGraphLayer)
                        {
                            connection = gdbLayer.GetDataConnection();
                        }
                        else
                        {
                            StandaloneTable gdbTable = gdbMember as StandaloneTable;
                            if (gdbTable is not null && gdbTable.Container is KnowledgeGraphLayer)
                            {
                                connection = gdbTable.GetDataConnection();
                            }
                        }
                        if (connection is not null)
                        {
                            // The knowledge graph data connection is first unwrapped to its
                            // workspace connection, and the service URI is read from that.
                            string uri = DataConnectionHelper.GetServiceURIFromDataConnection(DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(connection));
                            // This is an ordinal, case-sensitive string comparison, so two URIs
                            // that differ only in letter case count as different services.
                            if (uri == targetLinkChart.ServiceURI)
                            {
                                isLinkChartAffected = true;
                                break;
                            }
                        }
                    }
                });
            }
            return isLinkChartAffected;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns the first error found, or None when all of
        /// them pass. The order is: empty, too long, bad characters, absent from existingNames, SQL
        /// keyword, then reserved prefix. The name must appear in existingNames
        /// (case-insensitively) to get past the fourth check. The keyword query runs on QueuedTask,
        /// and any exception it throws reaches the caller.
        /// </summary>
        internal static async Task<TypeNameValidationError> ValidateTypeNameAsync(int repoID, string investigationURI, string NewTypeName, List<string> existingNames, string dataModelDocumentTypeName, string dataModelHasDocumentTypeName, bool isNew, int length = 31)
        {
            // For a new type, asterisks are trimmed from both ends, so "*Person*" becomes
            // "Person". Trim is called on the name here, so a new name must not be null.
            string NewTypeNameFormatted = isNew ? NewTypeName.Trim('*') : NewTypeName;

            if (string.IsNullOrWhiteSpace(NewTypeNameFormatted))
            {
                return TypeNameValidationError.EmptyOrWhiteSpaceOrNull;
            }

            // The default limit is 31 characters. A 32-character name returns TooLong before any
            // character rules are checked.
            if (NewTypeNameFormatted.Length > length)
            {
                return TypeNameValidationError.TooLong;
            }

            // A name whose first character is not a letter fails here, for example "_Person" or
            // "1Person". Whitespace anywhere in the name also fails.
            if (!Char.IsLetter(NewTypeNameFormatted[0]) || NewTypeNameFormatted.Any(c => char.IsWhiteSpace(c)))
            {
                return TypeNameValidationError.InvalidChars;
            }

            // Only letters, digits and underscore may appear. Char.IsLetterOrDigit accepts Unicode
            // letters, so "Café" passes while "my-type" does not.
            if (NewTypeNameFormatted.Any(c => !Char.IsLetterOrDigit(c) && c != '_'))
            {
                return TypeNameValidationError.InvalidChars;
            }

            // Matching is case-insensitive through ToUpperInvariant, so "person" matches an
            // existing "Person". A null list gives TypeDoesNotExist.
            if (existingNames == null || !existingNames.Any(p => p.ToUpperInvariant().Equals(NewTypeNameFormatted.ToUpperInvariant())))
            {
                return TypeNameValidationError.TypeDoesNotExist;
            }
            // The keyword lookup goes through the KnowledgeGraphModule service with the repository
            // ID and investigation URI, on QueuedTask.
            if (await QueuedTask.Run(new Func<bool>(() =>
            {
                return KnowledgeGraphModule.KGService_IsSQLKeyword(repoID, investigationURI, NewTypeNameFormatted);
            })))
            {
                return TypeNameValidationError.Invalid;
            }

            foreach (var prefix in KnowledgeGraphConstants.ReservedPropertyNamePrefix)
            {
                //Allow propagation and document to start with reserved keywords
                if (NewTypeNameFormatted.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase) && !NewTypeNameFormatted.Equals(dataModelDocumentTypeName) && !NewTypeNameFormatted.Equals(dataModelHasDocumentTypeName))
                {
                    return TypeNameValidationError.Invalid;
                }
            }

            // None is reached only after every check above has passed.
            return TypeNameValidationError.None;
        }

        /// <summary>
        /// Returns true when typeName breaks a rule, and false when it is acceptable. The rules
        /// are: empty or whitespace, longer than maxLength, not starting with a letter, containing
        /// whitespace or any character other than a letter, digit or underscore, or starting with a
        /// reserved prefix. There are no existing-name, keyword or document-type checks here.
        /// </summary>
        internal static bool ValidateTypeName(string typeName, int maxLength = 31)
        {
            //valid entity types (and its properties) are comprised only of alpha-numeric characters and underscore.
            //they cannot include spaces.
            //they must start with an alpha char
            //they cannot start with _ or our reserved property names

            //from some format databases max size is 31

            if (string.IsNullOrWhiteSpace(typeName) ||
                typeName.Length > maxLength ||
                !char.IsLetter(typeName[0]) ||
                typeName.Any(c => char.IsWhiteSpace(c)) ||
                typeName.Any(c => !Char.IsLetterOrDigit(c) && c != '_'))
            {
                return true;
            }

            // This prefix test uses the current culture, while ValidateTypeNameAsync uses the
            // invariant culture.
            return KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any(prefix => typeName.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Cleans a name instead of rejecting it: characters are dropped, and nothing is reported.
        /// Leading characters are skipped until one allowed as a first character appears. After
        /// that, only letters, numbers and underscore are kept, up to maxLength. For example, "1
        /// my-chart" with default flags yields "mychart". An input with no acceptable character
        /// returns an empty string.
        /// </summary>
        internal static string ValidateName(string name, bool allowNumbersAsLeadingCharacter = false, bool allowUnderscoreAsLeadingCharacter = false, int maxLength = 31)
        {
            //valid object (suchs as link charts) names are comprised of alpha-numeric characters and underscore.
            //and even though not all symbols are technically disallowed, they are annoying for the following reasons
            //they cannot include spaces
            //they must start with an alpha char

            string newName = string.Empty;

            foreach (char c in name)
            {
                if (newName.Length == 0)
                {
                    // Char.IsNumber also accepts characters such as superscript digits, so with
                    // allowNumbersAsLeadingCharacter those can start the name too.
                    if (Char.IsLetter(c) || (Char.IsNumber(c) && allowNumbersAsLeadingCharacter) || (c == '_' && allowUnderscoreAsLeadingCharacter))
                    {
                        newName += c;
                    }
                }
                else
                {
                    if (Char.IsLetter(c) || Char.IsNumber(c) || c == '_')
                    {
                        // Extra valid characters beyond maxLength are ignored, not replaced, so
                        // the result is simply the first maxLength kept characters.
                        if (newName.Length < maxLength)
                        {
                            newName += c;
                        }
                    }
                }
            }

            return newName;
        }

        /// <summary>
        /// Returns false for a null or empty keyword without calling the service. Otherwise it asks
        /// KGService_IsSQLKeyword on QueuedTask for the given repository and investigation. A
        /// failure there is traced and treated as "not a keyword".
        /// </summary>
        internal static async Task<bool> ValidateIsSqlKeywordAsync(int repoID, string investigationURI, string keywordToValidate)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(keywordToValidate))
            {
                retVal = await QueuedTask.Run(() =>
                {
                    bool bRetVal = false;

                    try
                    {
                        bRetVal = KnowledgeGraphModule.KGService_IsSQLKeyword(repoID, investigationURI, keywordToValidate);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(ex.Message);
                    }

                    return bRetVal;
                });
            }

            return retVal;
        }
        /// <summary>
        /// Same behavior as the overload above, but it calls the service form that takes only the
        /// keyword, with no repository or investigation.
        /// </summary>
        internal static async Task<bool> ValidateIsSqlKeywordAsync(string keywordToValidate)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(keywordToValidate))
            {
                retVal = await QueuedTask.Run(() =>
                {
                    bool bRetVal = false;

                    try
                    {
                        bRetVal = KnowledgeGraphModule.KGService_IsSQLKeyword(keywordToValidate);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(ex.Message);
                    }

                    return bRetVal;
                });
            }

            return retVal;
        }

        /// <summary>
        /// Reads the geometry type from a graph property through the knowledge graph service and
        /// turns it into a display string. The service takes the property by reference, so only the
        /// local parameter copy can be reassigned. Any exception yields null.
        /// </summary>
        internal static object GetGeometryString(quaraRel.IGraphProperty dmProp)
        {
            try
            {
                return GetGeometryString(KnowledgeGraphModule.KnowledgeGraphService.GetGeometryInfoFromGraphProperty(ref dmProp));
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Only point, polyline, polygon and multipoint have resource strings; any other geometry
        /// type returns null.
        /// </summary>
        internal static object GetGeometryString(mitaDor.mitaDorType geomType)
        {
            switch (geomType)
            {
                case mitaDor.mitaDorType.mitaDorPoint:
                    return Resources.GeometryTypePoint;
                case mitaDor.mitaDorType.mitaDorPolyline:
                    return Resources.GeometryTypePolyline;
                case mitaDor.mitaDorType.mitaDorPolygon:
                    return Resources.GeometryTypePolygon;
                case mitaDor.mitaDorType.mitaDorMultipoint:
                    return Resources.GeometryTypeMultiPoint;
            }
            return null;
        }

        /// <summary>
        /// Looks up an image by bare resource key: directory and extension are stripped, so
        /// "Images/Entity32.png" becomes the key "Entity32". A missing key, or a resource that is
        /// not an ImageSource, yields null. Any exception, such as when Application.Current is
        /// null, is traced and null is returned.
        /// </summary>
        internal static System.Windows.Media.ImageSource GetImage(String key)
        {
            try
            {
                String keyStr = System.IO.Path.GetFileNameWithoutExtension(key);
                return Application.Current.Resources[keyStr] as System.Windows.Media.ImageSource;
            }
            catch (Exception)
            {
                System.Diagnostics.Trace.WriteLine("Exception in getting GetImage(" + key + ")");
            }
            return null;
        }

        /// <summary>
        /// Realizes and returns the cell at a column index in a row. If the row's cells presenter
        /// is not in the visual tree yet, the row template is applied and the search repeated. If
        /// the cell container has not been generated (for example, under virtualization), the grid
        /// scrolls it into view and asks again. Returns null for a null row or when no presenter is
        /// found; the cell can still be null after the retry.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = VisualLogicalTreeHelper.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    rowContainer.ApplyTemplate();
                    presenter = VisualLogicalTreeHelper.FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        // dataGrid.Columns[column] is indexed here, so an out-of-range column
                        // throws only when the first container lookup misses.
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects a single row and puts keyboard focus on its first cell. The grid must use
        /// FullRow selection, and the index must lie between 0 and Items.Count - 1. With 5 items,
        /// index 5 throws an ArgumentException.
        /// </summary>
        public static void SelectRowByIndex(DataGrid dataGrid, int rowIndex)
        {
            if (!dataGrid.SelectionUnit.Equals(System.Windows.Controls.DataGridSelectionUnit.FullRow))
            {
                throw new ArgumentException("The SelectionUnit of the DataGrid must be set to FullRow.");
            }

            if (rowIndex < 0 || rowIndex > dataGrid.Items.Count - 1)
            {
                throw new ArgumentException(string.Format("{0} is an invalid row index.", rowIndex));
            }

            // The selection is cleared before the new item is set, so any earlier multi-selection
            // is replaced by this one row.
            dataGrid.SelectedItems.Clear();
            object item = dataGrid.Items[rowIndex];
            dataGrid.SelectedItem = item;
            DataGridRow row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            // A virtualized row has no container until it is scrolled into view, so the lookup is
            // retried after ScrollIntoView.
            if (row == null)
            {
                dataGrid.ScrollIntoView(item);
                row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            }
            if (row != null)
            {
                // GetCell with column 0 focuses the first cell, which moves the keyboard cursor
                // onto the selected row.
                DataGridCell cell = GetCell(dataGrid, row, 0);
                if (cell != null)
                {
                    cell.Focus();
                }
            }
        }
        /// <summary>
        /// Treats two type-to-OID maps as equal when they have the same keys and, per key, the same
        /// set of OIDs. Order and duplicates are ignored, so {A:[1,2,2]} equals {A:[2,1]}. Two null
        /// maps are equal; a single null map is not. Key lookup uses dict2's own comparer.
        /// </summary>
        public static bool TypeOIDDictsAreSame(Dictionary<string, List<long>> dict1, Dictionary<string, List<long>> dict2)
        {
            if (dict1 == null && dict2 == null)
            {
                return true;
            }
            else if (dict1 == null || dict2 == null)
            {
                return false;
            }

            // Equal counts plus every dict1 key being found in dict2 means the key sets match, so
            // no reverse pass is needed.
            if (dict1.Count != dict2.Count)
            {
                return false;
            }

            foreach (var item in dict1)
            {
                if (dict2.TryGetValue(item.Key, out List<long> valuesInOther))
                {
                    //compare the values ignoring the order with hashsets
                    if (!new HashSet<long>(valuesInOther).SetEquals(item.Value))
                        return false;
                }
                else //key missing in the other dictionary
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares two field values by field type, so differently typed representations of the
        /// same value can match. For example, for Integer, a boxed 5 and the string "5" both parse
        /// to 5 and compare equal. Two separately boxed numbers are never reference-equal, so they
        /// always reach the switch below.
        /// </summary>
        public static bool CompareValues(object value1, object value2, quaraRel.esriFieldType fieldType)
        {
            // This covers both values being null, and both being DBNull, since DBNull.Value is a
            // single shared instance.
            if (value1 == value2)
            {
                return true; //will handle nulls
            }
            else if (value1 == null || value2 == null)
            {
                return false; //because they are not equal and one of them is null
            }

            if (value1 == DBNull.Value || value2 == DBNull.Value)
            {
                return false; //because they are not equal and one of them is null
            }

            switch (fieldType)
            {
                case quaraRel.esriFieldType.esriFieldTypeBigInteger:
                    // Values are round-tripped through ToString and TryParse. A value that does
                    // not parse for the type, such as "40000" for SmallInteger, makes the
                    // comparison false rather than throwing.
                    if (long.TryParse(value1?.ToString(), out long int64Value1) &&
                        long.TryParse(value2?.ToString(), out long int64Value2))
                    {
                        return int64Value1 == int64Value2;
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeInteger:
                    if (int.TryParse(value1?.ToString(), out int intValue1) &&
                        int.TryParse(value2?.ToString(), out int intValue2))
                    {
                        return intValue1 == intValue2;
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeSmallInteger:
                    if (short.TryParse(value1?.ToString(), out short shortValue1) &&
                        short.TryParse(value2?.ToString(), out short shortValue2))
                    {
                        return shortValue1 == shortValue2;
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeDouble:
                    // Parsing through text means 1 and "1.0" compare equal as doubles. The
                    // comparison is exact, with no tolerance.
                    if (double.TryParse(value1?.ToString(), out double doubleValue1) &&
                        double.TryParse(value2?.ToString(), out double doubleValue2))
                    {
                        return doubleValue1 == doubleValue2;
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeDate:
                case quaraRel.esriFieldType.esriFieldTypeDateOnly:
                case quaraRel.esriFieldType.esriFieldTypeTimeOnly:
                    //Need to remove DateTime values from both if they are coded values
                    CodedValueInfoModel value1Model = value1 as CodedValueInfoModel;
                    // A coded value wrapper is replaced by its Value. After unwrapping, both
                    // values must be DateTime, since the casts below throw otherwise.
                    value1 = value1Model?.Value ?? value1;

                    CodedValueInfoModel value2Model = value2 as CodedValueInfoModel;
                    value2 = value2Model?.Value ?? value2;

                    // The pattern sets what counts as equal. "o" keeps every tick and the
                    // DateTimeKind, so the same ticks with Utc and Unspecified kinds differ.
                    // DateOnly ignores the time, so 08:00 and 17:30 on the same day are equal.
                    // TimeOnly ignores the date.
                    var pattern = fieldType switch
                    {
                        quaraRel.esriFieldType.esriFieldTypeDate => "o",
                        quaraRel.esriFieldType.esriFieldTypeDateOnly => "yyyy-MM-dd",
                        quaraRel.esriFieldType.esriFieldTypeTimeOnly => "HH:mm:ss.fffffff",
                        _ => null
                    };
                    if (pattern is not null)
                    {
                        value1 = ((DateTime)value1).ToString(pattern, CultureInfo.InvariantCulture);
                        value2 = ((DateTime)value2).ToString(pattern, CultureInfo.InvariantCulture);
                        //compare the formatted strings
                        return value1.Equals(value2);
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeGUID:
                    // Guid parsing accepts braced or bare forms in any letter case, so "{ab…}" and
                    // "AB…" for the same GUID compare equal.
                    if (Guid.TryParse(value1?.ToString(), out Guid guidValue1) &&
                        Guid.TryParse(value2?.ToString(), out Guid guidValue2))
                    {
                        return guidValue1 == guidValue2; //for guids in our apps case doesnt matter
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeOID:
                    if (long.TryParse(value1?.ToString(), out long oidValue1) &&
                        long.TryParse(value2?.ToString(), out long oidValue2))
                    {
                        return oidValue1 == oidValue2;
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeSingle:
                    if (float.TryParse(value1?.ToString(), out float singleValue1) &&
                        float.TryParse(value2?.ToString(), out float singleValue2))
                    {
                        return singleValue1 == singleValue2;
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeString:
                    // An ordinal, case-sensitive comparison of the two string forms.
                    return value1?.ToString() == value2?.ToString(); //equal is already case sensitive
                case quaraRel.esriFieldType.esriFieldTypeTimestampOffset:
                    // Both values must already be DateTimeOffset. DateTimeOffset.Equals compares
                    // the UTC instant, so 12:00+01:00 equals 11:00+00:00.
                    if (value1 is DateTimeOffset value1Offset && value2 is DateTimeOffset value2Offset)
                    {
                        return value1Offset.Equals(value2Offset);
                    }
                    else
                    {
                        return false;
                    }
                case quaraRel.esriFieldType.esriFieldTypeGeometry:
                    //This will use the IEquatable<MapPoint> if these were points, shouldn't happen but just added this case for completeness.
                    return Equals(value1, value2);
                // Blob, GlobalID, Raster and unlisted types count as unequal unless they were the
                // same reference, which was caught at the top.
                case quaraRel.esriFieldType.esriFieldTypeBlob:
                case quaraRel.esriFieldType.esriFieldTypeGlobalID:
                case quaraRel.esriFieldType.esriFieldTypeRaster:
                default:
                    return false; //not equal
            }
        }

        /// <summary>
        /// The enum is cast through int, so each quaraRel field type becomes the esriFieldType
        /// member with the same numeric value.
        /// </summary>
        public static object ConvertValue(quaraRel.esriFieldType dataType, object value, bool returnNullOnError = false)
        {
            return ConvertValue((esriFieldType)(int)dataType, value, returnNullOnError);
        }
        /// <summary>
        /// Converts a raw value, often text from an editor, to the CLR type for the field. Strings
        /// are tried with TryParse first; anything else goes through Convert.ChangeType. For
        /// example, 12.7 for Integer becomes 13, because Convert rounds to nearest. Types without a
        /// case, such as Geometry or Blob, return null rather than the input.
        /// </summary>
        public static object ConvertValue(esriFieldType dataType, object value, bool returnNullOnError = false)
        {
            object convertedValue = null;
            try
            {
                switch (dataType)
                {
                    case esriFieldType.esriFieldTypeInteger:
                        if (value is string valueText && int.TryParse(valueText, out int v))
                        {
                            convertedValue = v;
                        }
                        else
                        {
                            // This branch also runs for strings that fail TryParse. Then
                            // ChangeType throws, for example on "abc", and the catch below decides
                            // the result.
                            convertedValue = Convert.ChangeType(value, TypeCode.Int32);
                        }
                        break;
                    case esriFieldType.esriFieldTypeOID:
                    case esriFieldType.esriFieldTypeBigInteger:
                        if (value is string valueText2 && long.TryParse(valueText2, out long v3))
                        {
                            convertedValue = v3;
                        }
                        else
                        {
                            convertedValue = Convert.ChangeType(value, TypeCode.Int64);
                        }
                        break;
                    case esriFieldType.esriFieldTypeDouble:
                        if (value is string valueText3 && double.TryParse(valueText3, out double v4))
                        {
                            convertedValue = v4;
                        }
                        else
                        {
                            convertedValue = Convert.ChangeType(value, TypeCode.Double);
                        }
                        break;
                    case esriFieldType.esriFieldTypeGUID:
                    case esriFieldType.esriFieldTypeGlobalID:
                        if (value is string valueText4 && Guid.TryParse(valueText4, out Guid v5))
                        {
                            convertedValue = v5;
                        }
                        else
                        {
                            // Guid is not IConvertible, so ChangeType passes a Guid value through
                            // unchanged and throws for any other non-string value.
                            convertedValue = Convert.ChangeType(value, typeof(Guid));
                        }
                        break;
                    case esriFieldType.esriFieldTypeSingle:
                        if (value is string valueText5 && float.TryParse(valueText5, out float v6))
                        {
                            convertedValue = v6;
                        }
                        else
                        {
                            convertedValue = Convert.ChangeType(value, TypeCode.Single);
                        }
                        break;
                    case esriFieldType.esriFieldTypeSmallInteger:
                        if (value is string valueText6 && short.TryParse(valueText6, out short v7))
                        {
                            convertedValue = v7;
                        }
                        else
                        {
                            convertedValue = Convert.ChangeType(value, TypeCode.Int16);
                        }
                        break;
                    case esriFieldType.esriFieldTypeString:
                        if (value is Guid valueGuid)
                        {
                            // A Guid becomes upper-case text in braces, as in "{0A1B…}", instead
                            // of the default lower-case, brace-less form.
                            convertedValue = valueGuid.ToString("B").ToUpper();
                        }
                        else
                        {
                            convertedValue = Convert.ChangeType(value, TypeCode.String);
                        }
                        break;
                    case esriFieldType.esriFieldTypeXML:
                        convertedValue = Convert.ChangeType(value, TypeCode.String);
                        break;
                    case esriFieldType.esriFieldTypeDate:
                    case esriFieldType.esriFieldTypeDateOnly:
                    case esriFieldType.esriFieldTypeTimeOnly:
                        {
                            // DateTimePickerHelper parses the display value for the given field
                            // type, and its Date becomes the result; a value it cannot read leaves
                            // Date as it provides.
                            var manager = new DateTimePickerHelper(dataType);

                            //granularity or precision: 0 is date only, 1 is seconds, 2 is milleseconds, 3 is microseconds, 4 is UTC with timezone offset
                            var precision = dataType == esriFieldType.esriFieldTypeDate ? 1 : 0;
                            manager.UpdatePrecision(precision);
                            manager.UpdateDisplayValue(value);
                            convertedValue = manager.Date;
                            break;
                        }
                    case esriFieldType.esriFieldTypeTimestampOffset:
                        {
                            var manager = new DateTimePickerHelper(dataType);
                            manager.UpdateDisplayValue(value);
                            // Both a date and an offset are needed to build a DateTimeOffset; if
                            // either is missing, the result stays null.
                            if (manager.Date.HasValue && manager.Offset.HasValue)
                            {
                                convertedValue = new DateTimeOffset(manager.Date.Value, manager.Offset.Value);
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            catch
            {
                // On any conversion failure the caller chooses between getting null and getting
                // the original unconverted value back.
                convertedValue = returnNullOnError ? null : value;
            }
            return convertedValue;
        }

        /// <summary>
        /// A method that determines wether an input ArcGIS.Desktop.Core.Item object is an investigation item.
        /// </summary>
        /// <param name="item">The ArcGIS.Desktop.Core.Item object.</param>
        /// <returns>A boolean value indicating whether or not the provided item is an investigation item.</returns>
        /// <remarks>This method returns whether or not the provided ArcGIS.Desktop.Core.Item's type ID string
        /// matches the KnowledgeGraphConstants.KnowledgeGraphInvestigationTypeID or the
        /// KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationTypeID constant.</remarks>
        public static bool IsInvestigationItem(this Item item)
        {
            return item?.TypeID == KnowledgeGraphConstants.KnowledgeGraphInvestigationTypeID || item?.TypeID == KnowledgeGraphConstants.KnowledgeGraphDataLoadingConfigurationTypeID;
        }

        /// <summary>
        /// Copies a DataTemplate by serializing it to XAML text, replacing every occurrence of
        /// marker with markerValue, and parsing it back. Replace is ordinal and hits every match
        /// anywhere in the text, so the marker should not occur elsewhere in the XAML. A result
        /// that does not parse as a DataTemplate gives null through the as cast.
        /// </summary>
        public static DataTemplate changeMarkerToValue(DataTemplate templateWithMarker, string marker, string markerValue)
        {
            return XamlReader.Parse(XamlWriter.Save(templateWithMarker).Replace(marker, markerValue)) as DataTemplate;
        }

        /// <summary>
        /// Replaces the whole TextBox content by putting the text on the clipboard, selecting all,
        /// and pasting. The clipboard is then cleared, so whatever it held before is lost. As async
        /// void, the method cannot be awaited, and exceptions are not returned to the caller.
        /// </summary>
        internal static async void PasteLongText(string text, TextBox textBox)
        {
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                System.Windows.Clipboard.SetText(text, System.Windows.TextDataFormat.UnicodeText);
                textBox.SelectAll();
                textBox.Paste();
                System.Windows.Clipboard.Clear();
            });
        }

        #region WhenCreateInstanceInitialView
        /// <summary>
        /// When adding an instance and the initial view needs to be "Properties" not "Records" we move the cursor to the next editable column
        /// </summary>
        internal static void PropertiesGrid_MoveToNextEditableColumn(EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn, int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
        {
            // At the last column the cursor goes down one row. Example with lastColumn 1 and the
            // cursor at row 3, column 1: it moves to row 4, then to column 0 if row 4 is a new
            // instance, otherwise it stays in column 1. changeCursor is set to true on every path.
            if (currentCursorColumn == lastColumn)
            {//we will move the cursor down the next row or the initially selected column and row if it would be moved outside the thing
                newRow = (currentCursorRow + 1);
                changeCursor = true;

                //we assume we are in a new property row aka its a New Instance, this allows us skip over read only rows
                //although the only real reason this is happening is because someone is in focus mode without read only shown otherwise the initial view alway have something in the first property

                //when pressing tab on the new value, check the next row
                INewInstanceHelper itemContext = GetCell(dataGrid, newRow, currentCursorColumn).DataContext as INewInstanceHelper;
                // The row checked is the next one, read through its cell's DataContext. Rows whose
                // context is not an INewInstanceHelper are treated as not new.
                if (itemContext != null && itemContext.IsNewInstance)
                {
                    //if the next row is a new property, we want to move to name column
                    newColumn = 0;
                }
                else
                {
                    //if the next row is not a new property, we move to the last row and value column
                    newColumn = lastColumn;
                }
            }
            else
            {
                //we move right a column on the same exact row
                newRow = currentCursorRow;
                changeCursor = true;

                //when pressing tab on the name column, check the current row
                INewInstanceHelper itemContext = GetCell(dataGrid, newRow, currentCursorColumn).DataContext as INewInstanceHelper;
                // Away from the last column the row is unchanged. A new instance steps one column
                // right; otherwise the cursor jumps to lastColumn.
                if (itemContext != null && itemContext.IsNewInstance)
                {
                    //if the current row is a new property, we want to move over a column to new value
                    newColumn = currentCursorColumn + 1;

                }
                else
                {
                    //if the current row is not a new property, we move back to the last row and value column
                    newColumn = lastColumn;
                }
            }
        }

        /// <summary>
        /// This function is for when we are in the the last row and last column when creating a new instance. when we hit tab we need to decide do we move down to the next row or move right
        /// </summary>
        internal static void PropertiesGrid_MoveToNextEditableColumnInLastRow(EditSafeDataGrid dataGrid, int lastColumn, int currentCursorColumn, int currentCursorRow, out int newRow, out int newColumn, out bool changeCursor)
        {
            //we move right a column on the same exact row
            newRow = currentCursorRow;
            // Never changes the row. This matches the same-row branch of the method above, so
            // tabbing in the last row stays on that row.
            changeCursor = true;

            //when pressing tab on the name column, check the current row
            INewInstanceHelper itemContext = GetCell(dataGrid, newRow, currentCursorColumn).DataContext as INewInstanceHelper;
            if (itemContext != null && itemContext.IsNewInstance)
            {
                //if the current row is a new property, we want to move over a column to new value
                newColumn = currentCursorColumn + 1;

            }
            else
            {
                //if the current row is not a new property, we move back to the last row and value column
                newColumn = lastColumn;
            }
        }
        #endregion

        #region Utility Features

        /// <summary>
        /// Checks if connected to portal by comparing hosts between portal and the portal url from graph workspace
        /// </summary>
        /// <param name="dataConnectionXML"></param>
        /// <param name="portalUri"></param>
        /// <returns>false if the connection is not to a KGS or not traceable, otherwise a boolean comparing the host of the two strings</returns>
        internal static async Task<bool> IsConnectedToPortalWithKGS(string dataConnectionXML, Uri portalUri)
        {
            // Returns true only when the portal URL stored in the graph connection has the same
            // host as portalUri. Scheme, port and path are ignored. Empty input, a missing portal
            // URL, or any exception while reading or parsing returns false.
            Uri portalUriIn4 = null;
            if (string.IsNullOrEmpty(dataConnectionXML) || portalUri == null || string.IsNullOrEmpty(portalUri.Host))
            {
                return false;
            }

            return await QueuedTask.Run(() =>
            {
                try
                {
                    string graphPortalURL = KnowledgeGraphModule.KnowledgeGraphService.GetPortalURL(dataConnectionXML);
                    if (string.IsNullOrEmpty(graphPortalURL))
                    {
                        //if portal url is not valid the data is not from KGS so it is not in portal
                        return false;
                    }
                    portalUriIn4 = new Uri(graphPortalURL);
                    // string.Equals is ordinal here, so the two hosts must match character for
                    // character.
                    return portalUri.Host.Equals(portalUriIn4.Host);
                }
                catch
                {
                    return false;
                }
            });
        }
        #endregion

        /// <summary>
        /// Only the three context-menu gallery types map to ContextMenu. Both listed ribbon types
        /// and any unlisted value fall through to Ribbon.
        /// </summary>
        internal static ClickedFrom GetClickedFromMapGalleryType(this MapGalleryType type)
        {
            switch (type)
            {
                case MapGalleryType.CreateLCUsingTemplateFromKGIVContextMenu:
                case MapGalleryType.AddFromKGIVContextMenu:
                case MapGalleryType.PropagateFromSAFPContextMenu:
                    return ClickedFrom.ContextMenu; //if we came from context menu, react accordingly
                case MapGalleryType.CreateLCUsingTemplatesFromKGIVRibbon:
                case MapGalleryType.AddFromKGIVRibbon:
                case MapGalleryType.PropagateFromSAFPRibbon:
                default:
                    return ClickedFrom.Ribbon; //Otherwise we came from ribbon, react accordingly
            }
        }
    }
}
