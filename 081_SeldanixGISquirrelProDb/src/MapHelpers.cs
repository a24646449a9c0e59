using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Seldanix.GISquirrel.Pro.Db
{
    public static class MapHelpers
    {
        #region Private variables

        private static readonly Uri _errorImageUri = new Uri("pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/ErrorException32.png");
        private static ProgressDialog _progressDlg = null;

        #endregion
        #region Public methods

        /// <summary>
        /// Displays a notification with a message.
        /// </summary>
        public static void ShowToast(string message, string title = null,
            string? imageUrl = null)
        {
            if (!string.IsNullOrEmpty(message))
            {
                title ??= Properties.Resources.ApplicationName;

                Notification notification = new()
                {
                    Title = title,
                    Message = message
                };
                // An image is only set when a non-empty url is passed. Otherwise the notification
                // has no image.
                if (!string.IsNullOrEmpty(imageUrl))
                    notification.ImageUrl = imageUrl ?? _errorImageUri.AbsoluteUri;

                FrameworkApplication.AddNotification(notification);
            }
        }

        public static void ShowSuccessToast(string message, string title = "GISquirrel")
        {
            if (!string.IsNullOrEmpty(message))
            {
                FrameworkApplication.AddNotification(new Notification()
                {
                    Title = title ?? Properties.Resources.ApplicationName,
                    Message = message,
                    ImageSource = System.Windows.Application.Current.Resources.Contains("Success_Toast48") ? System.Windows.Application.Current.Resources["Success_Toast48"]
                    as System.Windows.Media.ImageSource : null
                });
            }
        }

        public static void ShowErrorToast(string message, string title = "GISquirrel")
        {
            if (!string.IsNullOrEmpty(message))
            {
                title ??= Properties.Resources.ApplicationName;

                FrameworkApplication.AddNotification(new Notification()
                {
                    Title = title ?? Properties.Resources.ApplicationName,
                    Message = message,
                    ImageSource = System.Windows.Application.Current.Resources.Contains("Error_Toast48") ? System.Windows.Application.Current.Resources["Error_Toast48"]
                    as System.Windows.Media.ImageSource : null
                });
            }
        }

        /// <summary>
        /// Displays a message box. Calls the Show method of the ArcGIS Pro MessageBox to make sure that the application window follows the
        /// theme of the current ArcGIS Pro application. 
        /// </summary>
        public static MessageBoxResult ShowMessageBox(string message, string? caption = null, MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage image = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, Window? owner = null)
        {
            MessageBoxResult result = MessageBoxResult.None;
            caption ??= Properties.Resources.ApplicationName;

            // An empty message shows nothing and returns MessageBoxResult.None.
            if (!string.IsNullOrEmpty(message))
            {
                try
                {
                    // Make sure that this is run on the UI thread
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (owner != null)
                            result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(owner, message, caption, button, image, defaultResult, "");
                        else
                            result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(System.Windows.Application.Current.MainWindow, message, caption, button, image, defaultResult, "");
                    });
                }
                catch (Exception)
                { 
                }
            }

            return result;
        }

        /// <summary>
        /// Displays an error message box with the specific exception message.
        /// </summary>
        public static void ShowErrorMessage(this Exception ex, Window? owner = null)
        {
            if (ex != null)
            {
                ShowMessageBox(ex.Message, null, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, owner);
            }
        }

        public static string GetErrorMessage(System.Exception ex)
        {
            // Frame 1 is the method that called GetErrorMessage, not the method that threw. The
            // result reads "message", a blank line, then "source: CallerName".
            return string.Format("{0}\n\n{1}: {2}", ex.Message, ex.Source,
                new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name);
        }

        /// <summary>
        /// Show a progress dialog.
        /// </summary>
        public static void ShowProgressDialog(string message = "Working...")
        {
            // Any open dialog is hidden and disposed first, so the field only ever refers to one
            // dialog.
            HideProgressDialog();

            _progressDlg = new ProgressDialog(message, false);
            _progressDlg.Show();
        }

        /// <summary>
        /// Hide a progress dialog.
        /// </summary>
        public static void HideProgressDialog()
        {
            if (_progressDlg != null)
            {
                _progressDlg.Hide();
                _progressDlg.Dispose();
                // Clearing the field makes repeated calls to HideProgressDialog do nothing.
                _progressDlg = null;
            }
        }

        /// <summary>
        /// Builds a list of where clauses for the specific field and values. It takes the SQL batch size from the project settings into account (using the method <see cref="BuildWhereClause"/> to build the where clause).
        /// Please note that this method must not be run on the main CIM thread.
        /// </summary>
        /// <param name="fLayer">The layer this where clause is applied to.</param>
        /// <param name="searchField">The field in the layer's feature class used in the search.</param>
        /// <param name="searchValues">The values of the searchField to include in the list. If this is null or empty, we return an empty list (Note that a return value with an empty string could == the entire table)!</param>
        /// <param name="checkRecordLock">If true, the where clause is supressing locked records (based on the field specified in the project's settings).</param>
        /// <param name="negate">Specifies whether the search is negated or not. If negated, the selected records are not included in the search.</param>
        /// <returns>List of where clauses based on the input.</returns>
        public static async Task<List<string>> BuildWhereClauses(this FeatureLayer fLayer, string searchField, string[] searchValues,
            bool checkRecordLock = false, bool negate = false)
        {
            List<string> whereClauseList = new();

            // A null layer, an empty field name, or null or empty values all give an empty list,
            // not an exception.
            if (fLayer != null && !string.IsNullOrEmpty(searchField))
            {
                if (searchValues?.Any() == true)
                {
                    int batchSize = Properties.Settings.Default.SqlBatchSize;
                    // Ceiling division gives the number of batches. For example, 250 values with a
                    // batch size of 100 give (250 + 99) / 100 = 3 loops, holding 100, 100 and 50
                    // values. The batch size setting must be greater than zero.
                    int loops = (searchValues.Length + batchSize - 1) / batchSize;
                    for (int i = 0; i < loops; i++)
                    {
                        string whereClause = await BuildWhereClause(fLayer, searchField, searchValues.Skip(i * batchSize).Take(batchSize).ToArray(), checkRecordLock, negate);
                        
                        if (!string.IsNullOrEmpty(whereClause))
                            whereClauseList.Add(whereClause);
                        else
                        {
                            // If any batch gives no clause, the whole list is dropped so callers
                            // never run only part of the batches. An empty clause could select the
                            // entire table.
                            whereClauseList.Clear();
                            break;
                        }
                    }
                }
            }

            return whereClauseList;
        }

        /// <summary>
        /// Build an SQL where clause based on the specified settings.
        /// </summary>
        /// <param name="fLayer">The layer this where clause is applied to.</param>
        /// <param name="searchField">The field in the layer's feature class used in the search.</param>
        /// <param name="searchValues">The values of the searchField to include in the list. If this is null or empty, we return an empty string (Note that a return value with an empty string could == the entire table)!</param>
        /// <param name="checkRecordLock">If true, the where clause is supressing locked records (based on the field specified in the project's settings).</param>
        /// <param name="negate">Specifies whether the search is negated or not. If negated, the selected records are not included in the search.</param>
        /// <returns>Where clause based on the input.</returns>
        public static async Task<string?> BuildWhereClause(FeatureLayer fLayer, string searchField, string[] searchValues, bool checkRecordLock, bool negate = false)
        {
            try
            {
                if (string.IsNullOrEmpty(searchField))
                {
                    throw new ArgumentNullException(nameof(searchField));
                }

                if (searchValues == null)
                {
                    throw new ArgumentNullException(nameof(searchValues));
                }

                if (fLayer == null)
                {
                    throw new ArgumentNullException(nameof(fLayer));
                }

                // The feature class and its definition are read inside QueuedTask.Run, as the Pro
                // SDK requires for geodatabase calls.
                return await QueuedTask.Run(() =>
                {
                    // Get the field definitions from the database to determine how the values have to be quoted.
                    FeatureClass fClass = fLayer.GetFeatureClass();
                    if (fClass == null)
                    {
                        throw new Exception(Properties.Resources.ErrorInvalidFeatureLayer);
                    }
                    FeatureClassDefinition fClassDef = fClass.GetDefinition();
                    IReadOnlyList<Field> fields = fClassDef.GetFields();

                    // The quote characters come from the layer's datastore and are reused for the
                    // lock column, so both identifiers are quoted the same way.
                    string searchFieldQuoted = QuoteIdentifier(fClass.GetDatastore(), searchField, out string quotePrefix, out string quoteSuffix);
                    int fieldIndex = -1;
                    string newWhereClause = string.Empty;
                    if (checkRecordLock)
                    {
                        fieldIndex = fClassDef.FindField(Properties.Settings.Default.LockedByColumn);

                        if (fieldIndex != -1)
                        {
                            // The lock filter keeps only records whose lock column is null or
                            // empty. It ends with "AND " so the search condition can be appended
                            // after it. If the lock column is not found, no prefix is added.
                            newWhereClause = string.Format("({0} IS NULL OR {0} = \'\') AND ",
                                QuoteIdentifier(quotePrefix, quoteSuffix, Properties.Settings.Default.LockedByColumn));
                        }
                    }

                    // In the end, we just use the search field name, so to make sure it exists in the database, we search its name for the field name.
                    fieldIndex = fClassDef.FindField(searchField);
                    if (fieldIndex != -1)
                    {
                        // Duplicates are removed before the switch, so { "a", "a" } is handled as
                        // the single-value case and gives "= 'a'" rather than an IN list.
                        searchValues = searchValues.Distinct().ToArray();
                        FieldType fType = fields[fieldIndex].FieldType;
                        
                        switch (searchValues.Length)
                        {
                            case 0:
                                // With no values the clause tests the unquoted field name for
                                // NULL, or NOT NULL when negated.
                                newWhereClause = string.Format(" {0}{1} IS {2}NULL", newWhereClause, searchField, negate ? "NOT " : string.Empty);
                                break;
                            case 1:
                                // A single null value becomes an IS NULL test, because "= null"
                                // would match no rows in SQL.
                                if (searchValues[0] == null)
                                    newWhereClause = string.Format(" {0}{1} IS {2}NULL", newWhereClause, searchField, negate ? "NOT " : string.Empty);
                                else
                                    newWhereClause = string.Format(" {0}{1} {2} {3}", newWhereClause, searchFieldQuoted, negate ? "<>" : "=",
                                            QuoteValue(fType, searchValues[0]));
                                break;
                            default:
                                // Null entries are written as the literal null inside the IN list.
                                // A second Distinct removes values that quote to the same text,
                                // such as "1" and "01" in a numeric field.
                                string values = string.Join(",", searchValues.Select(v => v == null ? "null" : QuoteValue(fType, v)).Distinct().ToArray());
                                // Negation puts NOT in front of the field, giving for example "NOT
                                // [Code] IN (1,2)".
                                newWhereClause = string.Format(" {0}{1}{2} IN ({3})", newWhereClause, negate ? "NOT " : string.Empty, searchFieldQuoted, values);
                                break;
                        }

                        return newWhereClause;
                    }
                    else
                    {
                        string errorMessage = string.Format(Properties.Resources.ErrorMissingField, searchField, fLayer.Name);
                        // The error box is shown on the UI thread through ShowMessageBox before
                        // the exception is thrown, so the user sees it even if the caller only
                        // logs the exception.
                        MapHelpers.ShowMessageBox(errorMessage, null, MessageBoxButton.OK, MessageBoxImage.Error);

                        throw new Exception(errorMessage);
                    }
                });
            }
            catch (Exception ex)
            {
                // Every failure, including the argument checks above, is rethrown as a plain
                // Exception. The original exception type is lost. The message holds the original
                // message, its source and the name of the calling method.
                throw new Exception(MapHelpers.GetErrorMessage(ex));
            }
        }

        /// <summary>
        /// Convert Esri field type to CLR.
        /// </summary>
        internal static Type? EsriFieldTypeToClrType(this FieldType esriFType)
        {
            switch (esriFType)
            {
                case FieldType.Geometry:
                    return typeof(object);
                case FieldType.Integer:
                    return typeof(int);
                case FieldType.OID:
                    return typeof(long);
                case FieldType.SmallInteger:
                    return typeof(short);
                case FieldType.Single:
                    return typeof(float);
                case FieldType.Double:
                    return typeof(double);
                case FieldType.String:
                case FieldType.XML:
                    return typeof(string);
                case FieldType.Date:
                    return typeof(DateTime);
                case FieldType.Blob:
                    return typeof(object);
                // Raster, and any type not listed here, has no CLR counterpart and gives null.
                case FieldType.Raster:
                    break;
                case FieldType.GlobalID:
                case FieldType.GUID:
                    return typeof(Guid);
            }

            return null;
        }
        
        /// <summary>
        /// Determines if the feature layer field can be inserted into another field by inspecting the types.
        /// Set the value of <paramref name="namesMustMatch"/> to <c>true</c> if the fields can only be inserted into each other if they have the same name.
        /// Both input field can not be <c>null</c>.
        /// For example, a field with the ESRI int16 type can be inserted into a field with a ESRI int64 type. 
        /// </summary>
        /// <param name="fldi">The flield to insert.</param>
        /// <param name="fldt">The field to which should be inserted.</param>
        /// <param name="namesMustMatch">
        /// Specify whether the field names must be a match or not.
        /// </param>
        /// <returns>
        /// <c>True</c> is the <paramref name="fldi"/> can be inserted into <paramref name="fldt"/>.
        /// In this case, both inputs <paramref name="fldi"/> and <paramref name="fldt"/> are not <c>null</c>.
        /// </returns>
        public static bool CanInsertInto(
            this Field fldi,
            Field fldt,
            bool namesMustMatch = false)
        {
            // Null on either side means the field cannot be inserted.
            if (fldi == null ||
                fldt == null)
            {
                return false;
            }

            // Names are compared ignoring case, and only when namesMustMatch is true.
            bool isNameMatch = !namesMustMatch ||
                string.Equals(fldi.Name, fldt.Name, StringComparison.OrdinalIgnoreCase);

            // Can not use containment check, because each field type is handled differently.
            switch (fldt.FieldType)
            {
                case FieldType.SmallInteger:
                    return
                        isNameMatch &&
                        fldi.FieldType == FieldType.SmallInteger;
                case FieldType.Integer:
                    return
                        isNameMatch &&
                        (
                            fldi.FieldType == FieldType.Integer ||
                            fldi.FieldType == FieldType.OID ||
                            fldi.FieldType == FieldType.SmallInteger);
                case FieldType.Single:
                    return
                        isNameMatch &&
                        (
                            fldi.FieldType == FieldType.Single ||
                            fldi.FieldType == FieldType.Integer ||
                            fldi.FieldType == FieldType.OID ||
                            fldi.FieldType == FieldType.SmallInteger);
                case FieldType.Double:
                    return
                        isNameMatch &&
                        (
                            fldi.FieldType == FieldType.Double ||
                            fldi.FieldType == FieldType.Single ||
                            fldi.FieldType == FieldType.Integer ||
                            fldi.FieldType == FieldType.OID ||
                            fldi.FieldType == FieldType.SmallInteger);
                case FieldType.String:
                    return
                        isNameMatch &&
                        fldi.FieldType == FieldType.String &&
                        !(fldi.Length > fldt.Length);
                case FieldType.Date:
                    return
                        isNameMatch &&
                        fldi.FieldType == FieldType.Date;
                case FieldType.OID:
                    return
                        isNameMatch &&
                        (
                            fldi.FieldType == FieldType.OID ||
                            fldi.FieldType == FieldType.Integer);
                // Geometry fields are matched by type alone, whatever namesMustMatch is set to.
                case FieldType.Geometry:
                    return 
                        fldi.FieldType == fldt.FieldType;
                case FieldType.GlobalID:
                case FieldType.GUID:
                    return
                        isNameMatch &&
                        (
                            fldi.FieldType == FieldType.GUID ||
                            fldi.FieldType == FieldType.GlobalID);
                case FieldType.BigInteger:
                    return
                        isNameMatch &&
                        (
                            fldi.FieldType == FieldType.BigInteger ||
                            fldi.FieldType == FieldType.Integer ||
                            fldi.FieldType == FieldType.OID ||
                            fldi.FieldType == FieldType.SmallInteger);
                default:
                    return
                        isNameMatch &&
                        fldi.FieldType == fldt.FieldType;
            }
        }

        /// <summary>
        /// Convert CLR type to Esri's FieldType.
        /// </summary>
        internal static FieldType? ClrTypeToEsriFieldType(this Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                // Any type whose type code is Object maps to Blob, except Guid.
                case TypeCode.Object:
                    if (t.Equals(typeof(System.Guid)))
                    {
                        return FieldType.GUID;
                    }

                    return FieldType.Blob;
                case TypeCode.DateTime:
                    return FieldType.Date;
                case TypeCode.Double:
                    return FieldType.Double;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                // 64-bit and unsigned integers also map to Integer.
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return FieldType.Integer;
                case TypeCode.Single:
                    return FieldType.Single;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                    return FieldType.SmallInteger;
                case TypeCode.Char:
                case TypeCode.String:
                    return FieldType.String;
                default:
                    if (t.Equals(typeof(System.Guid)))
                    {
                        return FieldType.GUID;
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Quotes an identifier and sets the <paramref name="quotePrefix" /> and
        /// <paramref name="quoteSuffix" />.
        /// </summary>
        /// <param name="ds">The data store used to determin the quotes.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="quotePrefix">The quote prefix.</param>
        /// <param name="quoteSuffix">The quote suffix.</param>
        /// <returns>The quoted identifier.</returns>
        public static string QuoteIdentifier(
            Datastore? ds,
            string? identifier,
            out string? quotePrefix,
            out string? quoteSuffix)
        {
            if (ds != null &&
                !string.IsNullOrEmpty(identifier))
            {
                SQLSyntax syntax = ds.GetSQLSyntax();
                quotePrefix = syntax.GetSpecialCharacter(SQLSpecialCharacter.DelimitedIdentifierPrefix);
                quoteSuffix = syntax.GetSpecialCharacter(SQLSpecialCharacter.DelimitedIdentifierSuffix);

                return QuoteIdentifier(quotePrefix, quoteSuffix, identifier);
            }

            // Without a datastore or identifier, both quote characters come back as null and the
            // identifier is returned unquoted.
            quotePrefix = null;
            quoteSuffix = null;

            return identifier;
        }
        public static string QuoteIdentifier(
            string? quotePrefix,
            string? quoteSuffix,
            string? identifier)
        {
            // Null or empty identifiers are returned unchanged.
            if (string.IsNullOrEmpty(identifier))
            {
                return identifier;
            }

            // A prefix or suffix that is already there is not added again. With "[" and "]",
            // "[Name]" stays as it is and "Name" becomes "[Name]".
            if (!string.IsNullOrEmpty(quotePrefix) &&
                !identifier.StartsWith(quotePrefix))
            {
                identifier = quotePrefix + identifier;
            }

            if (!string.IsNullOrEmpty(quoteSuffix) &&
                !identifier.EndsWith(quoteSuffix))
            {
                identifier = identifier + quoteSuffix;
            }

            return identifier;
        }

        /// <summary>
        /// Quotes a value.
        /// </summary>
        /// <param name="fieldType">The field type.</param>
        /// <param name="syntax">The <see cref="ArcGIS.Core.Data.SQLSyntax"/> if known.</param>
        /// <param name="value">The value.</param>
        /// <returns>The quoted string.</returns>
        public static string QuoteValue(
            FieldType fieldType,
            SQLSyntax syntax,
            object value)
        {
            string returnValue = string.Empty;

            // DBNull is treated as null, so the type checks below fall through to their empty or
            // '' results.
            if (value is System.DBNull)
            {
                value = null;
            }

            try
            {
                switch (fieldType)
                {
                    case FieldType.Date:
                        if (value is DateTime dt)
                        {
                            if (syntax != null)
                            {
                                ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
                                {
                                    // By default, we just assume the datatype of the database is DateOnly. If this is not the case, users need to change the default in the plugin configuration.
                                    returnValue = syntax.Format(dt, ArcGIS.Core.Data.SQLDateTimeType.DateOnly);
                                }).Wait();
                            }
                            else
                                returnValue = dt.ToString(); // Observation: ArcGIS automatically sets GetFormatProvider() to CurrentCulture, when calling ToString()
                        }
                        else
                        {
                            returnValue = value.ToString();
                            goto case FieldType.String;
                        }

                        break;
                    case FieldType.GUID:
                    case FieldType.GlobalID:
                        // A value that is not a Guid gives an empty literal ''.
                        if (value is Guid guid)
                        {
                            returnValue = $"'{guid}'";
                        }
                        else
                        {
                            returnValue = "''";
                        }

                        break;
                    case FieldType.String:
                    case FieldType.XML:
                        // Values that are not strings give an empty literal ''.
                        if (value is string s)
                        {
                            returnValue = QuoteStringLiteral(s);
                        }
                        else
                        {
                            returnValue = "''";
                        }

                        break;
                    case FieldType.SmallInteger:
                        if (value is short shortV)
                        {
                            returnValue = $"{shortV}";
                        }
                        else
                        {
                            if (value != null && short.TryParse(value.ToString(), out shortV))
                            {
                                returnValue = $"{shortV}";
                            }
                        }

                        break;
                    case FieldType.Integer:
                    case FieldType.OID:
                        if (value is int intV)
                        {
                            returnValue = $"{intV}";
                        }
                        else
                        {
                            if (value != null && int.TryParse(value.ToString(), out intV))
                            {
                                returnValue = $"{intV}";
                            }
                        }

                        break;
                    case FieldType.Single:
                    case FieldType.Double:
                        if (value is float || value is double)
                        {
                            returnValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (value != null && double.TryParse(value.ToString(), out double doubleV))
                            {
                                returnValue = doubleV.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                if (value is IConvertible convertible)
                                {
                                    double doubleValue = convertible.ToDouble(null);

                                    returnValue = doubleValue.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }

                        break;
                }
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Quotes a value without datastore information.
        /// </summary>
        /// <param name="fieldType">The field type.</param>
        /// <param name="value">The value.</param>
        /// <returns>The quoted string.</returns>
        public static string QuoteValue(
            FieldType fieldType,
            object value)
        {
            if (value is System.DBNull)
            {
                // The cast to string selects the string overload, which turns null into an empty
                // value.
                return QuoteValue(fieldType, (string)null);
            }
            else
            {
                return QuoteValue(fieldType, value.ToString());
            }
        }

        /// <summary>
        /// Quotes a value without datastore information.
        /// </summary>
        /// <param name="fieldType">The field type.</param>
        /// <param name="value">The value.</param>
        /// <returns>The quoted string.</returns>
        public static string QuoteValue(
            FieldType fieldType,
            string? value)
        {
            // A null value is treated as empty. It becomes '' for text-like types and stays empty
            // for numeric types.
            if (value == null)
            {
                value = string.Empty;
            }

            switch (fieldType)
            {
                case FieldType.Date:
                case FieldType.String:
                case FieldType.GUID:
                case FieldType.GlobalID:
                case FieldType.XML:
                    value = QuoteStringLiteral(value);

                    break;
                case FieldType.SmallInteger:
                    // Numeric text is left unquoted and parsed with the invariant culture. Text
                    // that is not numeric is quoted as a string literal, so for example "abc"
                    // becomes "'abc'". Both integer types are checked against the range of long.
                    if (value.Length > 0 && !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                    {
                        value = QuoteStringLiteral(value);
                    }

                    break;
                case FieldType.Integer:
                    if (value.Length > 0 && !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                    {
                        value = QuoteStringLiteral(value);
                    }

                    break;
                case FieldType.Single:
                case FieldType.Double:
                    // Decimal numbers must use a dot. "1,5" fails the invariant parse and is
                    // quoted as "'1,5'".
                    if (value.Length > 0 && !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    {
                        value = QuoteStringLiteral(value);
                    }

                    break;
            }

            return value;
        }

        private static string QuoteStringLiteral(string value)
        {
            // A value that is already a valid literal, meaning every inner quote is doubled, is
            // returned as it is. This stops double quoting: "'O''Brien'" stays unchanged, while
            // "O'Brien" becomes "'O''Brien'".
            if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'") &&
                !value.Substring(1, value.Length - 2).Replace("''", string.Empty).Contains('\''))
            {
                return value;
            }

            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Densify curved geometries in Multipart geometry with default density.
        /// </summary>
        public static Geometry DensifyCurves(this Geometry geometry)
        {
            if (geometry is Multipart multipart)
            {
                double length;
                try
                {
                    // Geometries without curves are not densified, but single-part polygons with
                    // two points are still rebuilt below.
                    if (multipart.HasCurves)
                    {
                        if (geometry.HasZ)
                        {
                            // The step is one hundredth of the total length. For example, a 500 m
                            // curve is densified every 5 m, which gives about 100 segments no
                            // matter how large the geometry is.
                            length = multipart.Length3D / 100.0d;
                            geometry = GeometryEngine.Instance.DensifyByLength3D(geometry, length);
                        }
                        else
                        {
                            length = multipart.Length / 100.0d;
                            geometry = GeometryEngine.Instance.DensifyByLength(geometry, length);
                        }
                    }

                    // Densify does not work with a curve ring that has only 2 points after a rotate.
                    // See https://community.esri.com/t5/arcgis-pro-sdk-questions/quot-esri-geometry-operators-graph-exceptions-corruptedgeo/m-p/1273314
                    if (geometry is Polygon polygon)
                    {
                        if (polygon.PartCount == 1 &&
                            polygon.PointCount == 2)
                        {
                            // Densifying by an angle of 0 rebuilds the geometry which makes the anomoly go away.
                            geometry = GeometryEngine.Instance.DensifyByAngle(polygon, 0);
                        }
                    }
                }
                catch (Exception)
                {
                    // Nothing is done, and the original geometry is returned since an exception here is not considered a show stopper.
                    // The consequence are unfortunately badly represented curved segment in the map.
                }
            }

            return geometry;
        }

        /// <summary>
        /// Recursively retrieves all the feature layers from the provided groupLayer ant adds them to the provided list.
        /// </summary>
        /// <param name="gl"></param>
        /// <param name="layerList">The list to fill. If null, a new list is created.</param>
        public static void GetChildLayers(this GroupLayer gl, ref List<FeatureLayer> layerList)
        {
            // The list is passed by ref so a list created here reaches the caller.
            if (layerList == null)
            {
                layerList = new List<FeatureLayer>();
            }

            // Layers are collected depth first in the order they appear in the group. Only feature
            // layers are added. Other layer types are skipped, and nested groups are searched
            // recursively.
            for (int i = 0; i < gl.Layers.Count; i++)
            {
                if (gl.Layers[i] is FeatureLayer fl)
                {
                    layerList.Add(fl);
                }
                else
                {
                    if (gl.Layers[i] is GroupLayer gl1)
                    {
                        GetChildLayers(gl1, ref layerList);
                    }
                }
            }
        }

        public static void ClosePane(string xamlId)
        {
            if (!string.IsNullOrEmpty(xamlId))
            {
                foreach (var pane in FrameworkApplication.DockPaneManager.DockPanes)
                {
                    if (pane.ID == xamlId)
                    {
                        // Hiding is done on the UI thread. Only the first pane with a matching ID
                        // is hidden.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            pane.Hide();
                        });

                        break;
                    }
                }
            }
        }

        #endregion
    }
}
