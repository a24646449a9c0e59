/*
 * Wraps a native SQL syntax object and answers questions about a data store's SQL dialect: how to
 * build and split qualified table and column names, function names, special characters, supported
 * predicates and clauses, boolean dialect properties, reserved strings and date-time literal
 * formatting. Each query method first calls ValidateCall, then trims and checks its string
 * arguments or range-checks its enum argument, makes one native call through Handle, and turns a
 * COMException into a geodatabase exception through GeodatabaseExceptionUtil.TranslateException.
 * Supported predicates, supported clauses and the four string lists are fetched once and kept in
 * fields, so later calls return the same read-only list without a native call. Null strings coming
 * back from native code are turned into empty strings before they reach callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Internal.Data
{
	internal sealed class InternalSQLSyntax : CoreObjectsBase
	{
		/// <summary>
		/// Bit i of the native clause mask maps to element i here; for example a mask of 129 (bits
		/// 0 and 7) yields Distinct and Where. Reordering entries changes how every mask is read.
		/// </summary>
		private static SQLClause[] bitToClauseMapping = new SQLClause[10]
		{
			SQLClause.Distinct,
			SQLClause.All,
			SQLClause.As,
			SQLClause.OrderBy,
			SQLClause.GroupBy,
			SQLClause.SelectList,
			SQLClause.From,
			SQLClause.Where,
			SQLClause.Having,
			SQLClause.Expression
		};

		/// <summary>
		/// Null means not yet fetched; a failed native call leaves the field null, so the next call
		/// tries again.
		/// </summary>
		private IReadOnlyList<SQLClause> _supportedSQLClauses;

		private IReadOnlyList<SQLPredicate> _supportedSQLPredicates;

		/// <summary>
		/// Caches for GetSupportedStrings, one per SQLStringType, with the same rule that null
		/// means not yet fetched.
		/// </summary>
		private IReadOnlyList<string> _invalidCharacters;

		private IReadOnlyList<string> _invalidStartingCharacters;

		private IReadOnlyList<string> _keywords;

		private IReadOnlyList<string> _nationalStringPrefix;

		private const int ALL_CLAUSES_ARE_SUPPORTED = -1;

		protected override System.Guid GetCLSID()
		{
			return Guid.Empty;
		}

		/// <summary>
		/// A zero handle is rejected before Attach is called.
		/// </summary>
		internal InternalSQLSyntax(IntPtr sqlSyntaxHandle)
		{
			if (sqlSyntaxHandle == IntPtr.Zero)
			{
				throw new ArgumentNullException("sqlSyntaxHandle");
			}
			Attach(sqlSyntaxHandle);
		}

		/// <summary>
		/// Null parts become empty strings and all parts are trimmed; only the table name is
		/// required. For example (null, " dbo ", "Parcels") is passed to the native side as ("",
		/// "dbo", "Parcels").
		/// </summary>
		internal string QualifyTableName(string databaseName, string ownerName, string tableName)
		{
			ValidateCall();
			string trimmedDatabaseName = ((databaseName != null) ? databaseName.Trim() : string.Empty);
			string trimmedOwnerName = ((ownerName != null) ? ownerName.Trim() : string.Empty);
			string trimmedTableName = ((tableName != null) ? tableName.Trim() : string.Empty);
			if (trimmedTableName == string.Empty)
			{
				throw new ArgumentException("The tableName cannot be null or an empty string.");
			}
			try
			{
				return Interop.Geodatabase.Geodatabase_QualifyTableName(Handle, trimmedDatabaseName, trimmedOwnerName, trimmedTableName);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Follows the same pattern as QualifyTableName: the table part may be empty, the column
		/// part may not.
		/// </summary>
		internal string QualifyColumnName(string tableName, string columnName)
		{
			ValidateCall();
			string trimmedTableName = ((tableName != null) ? tableName.Trim() : string.Empty);
			string trimmedColumnName = ((columnName != null) ? columnName.Trim() : string.Empty);
			if (trimmedColumnName == string.Empty)
			{
				throw new ArgumentException("The columnName cannot be null or an empty string.");
			}
			try
			{
				return Interop.Geodatabase.Geodatabase_QualifyColumnName(Handle, trimmedTableName, trimmedColumnName);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Splits a full name into (database, owner, table) through native parsing; any part the
		/// native side leaves null comes back as an empty string, so callers can compare the parts
		/// without null checks.
		/// </summary>
		internal Tuple<string, string, string> ParseTableName(string tableFullName)
		{
			ValidateCall();
			string trimmedFullName = ((tableFullName != null) ? tableFullName.Trim() : string.Empty);
			if (trimmedFullName == string.Empty)
			{
				throw new ArgumentException("The tableFullName cannot be null or an empty string.");
			}
			try
			{
				Interop.Geodatabase.Geodatabase_ParseTableName(Handle, trimmedFullName, out var databaseName, out var ownerName, out var tableName);
				string database = ((databaseName != null) ? databaseName : string.Empty);
				string owner = ((ownerName != null) ? ownerName : string.Empty);
				string table = ((tableName != null) ? tableName : string.Empty);
				return Tuple.Create(database, owner, table);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Four-part form of ParseTableName; the column name is Item4 of the tuple.
		/// </summary>
		internal Tuple<string, string, string, string> ParseColumnName(string columnFullName)
		{
			ValidateCall();
			string trimmedFullName = ((columnFullName != null) ? columnFullName.Trim() : string.Empty);
			if (trimmedFullName == string.Empty)
			{
				throw new ArgumentException("The columnFullName cannot be null or an empty string.");
			}
			try
			{
				Interop.Geodatabase.Geodatabase_ParseColumnName(Handle, trimmedFullName, out var databaseName, out var ownerName, out var tableName, out var columnName);
				string database = ((databaseName != null) ? databaseName : string.Empty);
				string owner = ((ownerName != null) ? ownerName : string.Empty);
				string table = ((tableName != null) ? tableName : string.Empty);
				string column = ((columnName != null) ? columnName : string.Empty);
				return Tuple.Create(database, owner, table, column);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		internal string GetFunctionName(SQLFunction sqlFunction)
		{
			ValidateCall();
			// Values below 1 or above 57 are rejected here instead of being passed to native code.
			if ((int)sqlFunction < 1 || (int)sqlFunction > 57)
			{
				throw new ArgumentOutOfRangeException("sqlFunction");
			}
			try
			{
				string text = Interop.Geodatabase.Geodatabase_GetFunctionName(Handle, sqlFunction);
				return (text != null) ? text : string.Empty;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		internal string GetSpecialCharacter(SQLSpecialCharacter sqlSpecialCharacter)
		{
			ValidateCall();
			// Only values from WildcardManyMatch to EscapeKeySuffix inclusive reach the native
			// call.
			if (sqlSpecialCharacter < SQLSpecialCharacter.WildcardManyMatch || sqlSpecialCharacter > SQLSpecialCharacter.EscapeKeySuffix)
			{
				throw new ArgumentOutOfRangeException("sqlSpecialCharacter");
			}
			try
			{
				string text = Interop.Geodatabase.Geodatabase_GetSpecialCharacter(Handle, sqlSpecialCharacter);
				return (text != null) ? text : string.Empty;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		internal IReadOnlyList<SQLPredicate> GetSupportedPredicates()
		{
			ValidateCall();
			// The cache is checked after ValidateCall, so a call on an invalid object still fails
			// even when the list is already cached.
			if (_supportedSQLPredicates != null)
			{
				return _supportedSQLPredicates;
			}
			try
			{
				int supportedPredicates = Interop.Geodatabase.Geodatabase_GetSupportedPredicates(Handle);
				// The predicate mask goes through ExtractEnumFromBitCollection, which handles 0
				// and -1 itself; clauses use the fixed bit table instead.
				_supportedSQLPredicates = ExtractEnumFromBitCollection<SQLPredicate>(supportedPredicates);
				return _supportedSQLPredicates;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		internal IReadOnlyList<SQLClause> GetSupportedClauses()
		{
			ValidateCall();
			if (_supportedSQLClauses != null)
			{
				return _supportedSQLClauses;
			}
			try
			{
				int supportedClauses = Interop.Geodatabase.Geodatabase_GetSupportedClauses(Handle);
				// A mask of -1 has all ten low bits set and so yields all ten clauses.
				_supportedSQLClauses = ConvertSQLClauseBitCollectionToList(supportedClauses);
				return _supportedSQLClauses;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Only bits 0 to 9 are read; higher bits in the mask have no effect.
		/// </summary>
		private IReadOnlyList<SQLClause> ConvertSQLClauseBitCollectionToList(int bitCollection)
		{
			List<SQLClause> list = new List<SQLClause>();
			for (int i = 0; i < bitToClauseMapping.Length; i++)
			{
				if ((bitCollection & (1 << i)) != 0)
				{
					list.Add(bitToClauseMapping[i]);
				}
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// A mask of 0 gives an empty list and -1 gives every value Enum.GetValues returns for T;
		/// any other mask is decoded by GeodatabaseUtil.
		/// </summary>
		private IReadOnlyList<T> ExtractEnumFromBitCollection<T>(int enumInBitCollection)
		{
			if (enumInBitCollection == 0)
			{
				return new List<T>(0).AsReadOnly();
			}
			if (enumInBitCollection == -1)
			{
				return ((T[])Enum.GetValues(typeof(T))).ToList().AsReadOnly();
			}
			return GeodatabaseUtil.ExtractEnumFromBitCollection<T>(enumInBitCollection);
		}

		internal bool GetProperty(SQLProperty sqlProperty)
		{
			ValidateCall();
			// Values outside the enum's declared range are rejected here; the gaps inside that
			// range are handled by the ArgumentException catch below.
			if (sqlProperty < SQLProperty.DoesCurrentDateRequireParentheses || sqlProperty > SQLProperty.IsStringComparisonCaseSensitive)
			{
				throw new ArgumentOutOfRangeException("sqlProperty");
			}
			try
			{
				return Interop.Geodatabase.Geodatabase_GetBooleanProperty(Handle, (int)sqlProperty);
			}
			catch (ArgumentException)
			{
				// An ArgumentException for a property strictly between DoesCorrelationNameAllowAsKeyword
				// and IsIdentifierCaseSensitive (the values the enumeration skips) is reported as out
				// of range. For any other property the original
				// exception is rethrown.
				if (sqlProperty > SQLProperty.DoesCorrelationNameAllowAsKeyword && sqlProperty < SQLProperty.IsIdentifierCaseSensitive)
				{
					throw new ArgumentOutOfRangeException("sqlProperty");
				}
				throw;
			}
			catch (InvalidCastException)
			{
				// An InvalidCastException from the native call is reported as
				// NotSupportedException for this property.
				throw new NotSupportedException("The data store does not support this operation.");
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Each string type has its own cache. Character strings are split into one-character
		/// entries, keywords are copied from an array, and the national prefix is wrapped as a
		/// single entry.
		/// </summary>
		internal IReadOnlyList<string> GetSupportedStrings(SQLStringType sqlStringType)
		{
			ValidateCall();
			if (sqlStringType < SQLStringType.InvalidCharacters || sqlStringType > SQLStringType.NationalStringPrefix)
			{
				throw new ArgumentOutOfRangeException("sqlStringType");
			}
			try
			{
				switch (sqlStringType)
				{
				case SQLStringType.InvalidCharacters:
				{
					if (_invalidCharacters == null)
					{
						string text = Interop.Geodatabase.Geodatabase_GetInvalidCharacters(Handle);
						// For example a native string "#$" becomes the list ["#", "$"].
						_invalidCharacters = ConvertCharStringToList(text);
					}
					return _invalidCharacters;
				}
				case SQLStringType.InvalidStartingCharacters:
				{
					if (_invalidStartingCharacters == null)
					{
						string charString = Interop.Geodatabase.Geodatabase_GetInvalidStartingCharacters(Handle);
						_invalidStartingCharacters = ConvertCharStringToList(charString);
					}
					return _invalidStartingCharacters;
				}
				case SQLStringType.Keywords:
				{
					if (_keywords == null)
					{
						string[] stringArray = Interop.Geodatabase.Geodatabase_GetKeywords(Handle);
						_keywords = ConvertStringArrayToList(stringArray);
					}
					return _keywords;
				}
				case SQLStringType.NationalStringPrefix:
				{
					if (_nationalStringPrefix == null)
					{
						string value = Interop.Geodatabase.Geodatabase_GetNationalStringPrefix(Handle);
						// A null prefix becomes a one-element list holding an empty string, never
						// an empty list, so element 0 can always be read.
						_nationalStringPrefix = ConvertStringToList(value);
					}
					return _nationalStringPrefix;
				}
				default:
					// Reached only by a value inside the checked range that matches none of the
					// four cases.
					throw new ArgumentOutOfRangeException("sqlStringType");
				}
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException("The data store does not support this operation.");
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Null gives an empty list; otherwise there is one entry per UTF-16 char, so a surrogate
		/// pair becomes two entries.
		/// </summary>
		private IReadOnlyList<string> ConvertCharStringToList(string charString)
		{
			if (charString == null)
			{
				return new List<string>(0).AsReadOnly();
			}
			List<string> list = new List<string>(charString.Length);
			for (int i = 0; i < charString.Length; i++)
			{
				list.Add(charString[i].ToString());
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// The List constructor copies the array, so later changes to stringArray do not reach the
		/// cached list.
		/// </summary>
		private IReadOnlyList<string> ConvertStringArrayToList(string[] stringArray)
		{
			if (stringArray == null)
			{
				return new List<string>(0).AsReadOnly();
			}
			return new List<string>(stringArray).AsReadOnly();
		}

		private IReadOnlyList<string> ConvertStringToList(string value)
		{
			if (value == null)
			{
				return new List<string> { string.Empty };
			}
			return new List<string> { value };
		}

		/// <summary>
		/// The value is passed as an object to native formatting, and dateTimeType must lie between
		/// Date and Timestamp.
		/// </summary>
		internal string Format(object dateTime, SQLDateTimeType dateTimeType)
		{
			ValidateCall();
			if (dateTimeType < SQLDateTimeType.Date || dateTimeType > SQLDateTimeType.Timestamp)
			{
				throw new ArgumentOutOfRangeException("dateTimeType");
			}
			try
			{
				return Interop.Geodatabase.Geodatabase_FormatDateTime(Handle, dateTime, dateTimeType);
			}
			catch (InvalidCastException)
			{
				// As in GetProperty, an InvalidCastException is reported as NotSupportedException.
				throw new NotSupportedException("The data store does not support this operation.");
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}
	}
}
