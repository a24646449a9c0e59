using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Common.Properties;
using ArcGIS.Desktop.Intelligence.Models;

using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Services
{
	internal static class CoreService
	{
		#region private member variables
		/// <summary>
		/// Only leading digits are trimmed, so "123abc" becomes "abc" while "a1b2" keeps its
		/// digits.
		/// </summary>
		private static readonly char[] _charsToTrim = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
		/// <summary>
		/// Compared after converting the name to upper case with the invariant culture, so "select"
		/// and "Select" both match "SELECT".
		/// </summary>
		private static readonly List<string> _reservedWords = new List<string>() {
			"ADD",
			"ALTER",
			"AND",
			"BETWEEN",
			"BY",
			"COLUMN",
			"CREATE",
			"DELETE",
			"DROP",
			"EXISTS",
			"FOR",
			"FROM",
			"GROUP",
			"IN",
			"INSERT",
			"INTO",
			"IS",
			"LIKE",
			"NOT",
			"NULL",
			"OR",
			"ORDER",
			"SELECT",
			"SET",
			"TABLE",
			"UPDATE",
			"VALUES",
			"WHERE"
		};
		/// <summary>
		/// Any character in this list is removed outright rather than replaced; whitespace is
		/// handled separately by turning each run into an underscore.
		/// </summary>
		private static readonly List<char> _invalidChars = new List<char>() {
			'’',
			'\r',
			'\n',
			'`',
			'~',
			'@',
			'#',
			'$',
			'%',
			'^',
			'&',
			'*',
			'(',
			')',
			'-',
			'+',
			'=',
			'|',
			'\\',
			',',
			'<',
			'>',
			'?',
			'/',
			'{',
			'}',
			'.',
			'!',
			'\'',
			'\"',
			'[',
			']',
			':',
			';',
			'ẞ'
		};
		#endregion private member variables

		internal static DockPane GetDockPaneByDamlId(string damlId) =>
			FrameworkApplication.DockPaneManager.Find(damlId);

		internal static void ActivateDockPaneByDamlId(string damlId) =>
			GetDockPaneByDamlId(damlId)?.Activate();

		internal static void ExecuteCommandByDamlId(string damlId)
		{
			// Returns without doing anything when the id does not resolve to an ICommand, and does
			// not execute it when CanExecute is false.
			if (FrameworkApplication.GetPlugInWrapper(damlId, true) is System.Windows.Input.ICommand cmd)
			{
				if (cmd.CanExecute(null))
					cmd.Execute(null);
			}
		}

		/// <summary>
		/// Get the name of the dictionary
		/// This works with the entergprise 10.7.x CIM
		/// Essentially we are just trying to fix up the name.
		/// The FieldMap in the CIMDictionaryRenderer needs to be updated in Enterprise
		/// </summary>
		/// <param name="dictionaryRenderer"></param>
		/// <returns></returns>
		internal static string GetDictionaryName(CIMDictionaryRenderer dictionaryRenderer)
		{
			if (dictionaryRenderer == null || string.IsNullOrEmpty(dictionaryRenderer.DictionaryName))
				return string.Empty;
			// Only "mil2525c_b2" is rewritten; any other dictionary name is returned unchanged.
			if (!dictionaryRenderer.DictionaryName.Equals("mil2525c_b2", StringComparison.CurrentCultureIgnoreCase))
				return dictionaryRenderer.DictionaryName;
			var result = "mil2525bc2";
			var fieldMap = dictionaryRenderer.FieldMap;
			if (fieldMap == null)
				return result;
			// Only the first "legacy_standard" entry is looked at; the loop stops there whatever
			// its value is.
			for (int i = 0, ilen = fieldMap.Length; i < ilen; i++)
			{
				var map = fieldMap[i];
				if (map.Key != null && map.Key.Equals("legacy_standard", StringComparison.CurrentCultureIgnoreCase))
				{
					//map value of "mil2525c" is 3.4. This renderer, however is 3.4.1.
					//Only "replaceable" render is "mil2525bc2"
					if (map.Value != null && map.Value.Equals("mil2525c", StringComparison.CurrentCultureIgnoreCase))
						result = map.Value;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Retrieves a Tuple of 3 with the raw value, the string representation of the value (Convert.ToString)
		/// and the string representation of the coded domain value
		/// </summary>
		/// <param name="fields">
		///		All of the fields for a table. Can be retrieved from _table.GetDefinition().GetFields()
		/// </param>
		/// <param name="row">
		///		The row associated with the field. The value is retrieved from the row.
		/// </param>
		/// <param name="fieldIndex">
		///		The fieldIndex we are retrieving.
		/// </param>
		/// <returns>
		///		rawValue; stringValue; codedDomainValue;
		/// </returns>
		internal static (object rawValue, string stringValue, string codedDomainValue) GetFieldValueAndCodedDomainValue(IReadOnlyList<Field> fields, int fieldIndex, Row row)
		{
			// A negative index or missing field list gives three nulls instead of an exception,
			// and so does a null cell value.
			if (fieldIndex < 0)
				return (null, null, null);
			if (fields == null)
				return (null, null, null);
			object fieldValue = null;
			try
			{
				fieldValue = row[fieldIndex];
				if (fieldValue == null)
					return (null, null, null);

				string stringValue = Convert.ToString(fieldValue);
				string codedDomainValue = stringValue;
				var field = fields[fieldIndex];
				using (var domain = field.GetDomain())
				{
					if (domain is CodedValueDomain cvDomain)
						codedDomainValue = cvDomain.GetName(fieldValue);
				}
				return (fieldValue, stringValue, codedDomainValue);
			}
			catch (Exception ex)
			{
				// The raw value is released only on failure, because on success it is returned to
				// the caller; the exception is then rethrown after logging.
				if (fieldValue != null)
				{
					//* Close under .Net will call IDisposable.Dispose. Which is not valid for raster in this
					//* context. So calling Marshal.ReleaseComObject to free them up.
					//http://support.microsoft.com/kb/969136#Preventing_the_RCW_from_Being_Garbage_Collected

					if (fieldValue is System.IO.MemoryStream ms)
						ms.Close();
					if (fieldValue is IDisposable disposable)
						disposable.Dispose();
					if (System.Runtime.InteropServices.Marshal.IsComObject(fieldValue))
						System.Runtime.InteropServices.Marshal.ReleaseComObject(fieldValue);
				}
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, $"Failed to retrieve values. msg: {ex.Message}", flush: true);
				throw;
			}
		}

		/// <summary>
		/// Corrects the name of a feature Class by removing invalid characters or reserved words.
		/// </summary>
		/// <param name="inputName"></param>
		/// <returns></returns>
		internal static string GetValidFeatureClassName(string inputName)
		{
			// Steps run in order: trim, remove invalid characters, join whitespace runs with
			// underscores, strip leading digits. For example " 1st Road#2 " becomes "1st Road2",
			// then "1st_Road2", then "st_Road2".
			string validName = inputName;
			if (string.IsNullOrWhiteSpace(validName))
				return Resources.DefaultFeatureClassDbName;
			//trim the start/end
			validName = validName.Trim();
			//Remove invalid characters
			validName = RemoveInvalidCharsFromString(validName);
			//replace \s+ with underscore
			validName = Regex.Replace(validName, @"\s+", "_");
			validName = validName.TrimStart(_charsToTrim);

			// The reserved word check runs after cleanup, so "select!" cleans to "SELECT" and
			// falls back to the default name.
			if (IsAReservedWord(validName))
				return Resources.DefaultFeatureClassDbName;
			// Input made only of invalid characters or digits ends up empty and also falls back to
			// the default name.
			if (string.IsNullOrWhiteSpace(validName))
				return Resources.DefaultFeatureClassDbName;
			return validName;
		}

		/// <summary>
		/// Returns true if the string is a reserved keyword.
		/// </summary>
		/// <param name="originalName">
		///		String to test
		///	</param>
		/// <returns>
		///		true if a reserved keyword
		/// </returns>
		private static bool IsAReservedWord(string originalName)
		{
			if (string.IsNullOrWhiteSpace(originalName))
				return false;
			var upperName = originalName.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			return _reservedWords.Any(x => string.Equals(upperName, x));
		}

		/// <summary>
		/// Checks whether a character is invalid.
		/// </summary>
		/// <param name="c">
		///		Character to evaluate.
		/// </param>
		/// <returns>
		///		true if invalid; false otherwise
		/// </returns>
		private static bool IsInvalidCharacter(char c)
		{
			return _invalidChars.Contains(c);
		}

		/// <summary>
		/// Removes invalid characters
		/// </summary>
		/// <param name="originalString">
		///		Raw string that may contain invalid characters.
		/// </param>
		/// <returns>
		///		Sanitized string.
		/// </returns>
		private static string RemoveInvalidCharsFromString(string originalString)
		{
			if (string.IsNullOrWhiteSpace(originalString))
				return originalString;
			var nName = originalString;
			var oName = originalString;
			// Iterates over the original string while removing every occurrence from the copy, so
			// repeated characters are already gone after their first match.
			for (var i = 0; i < oName.Length; i++)
			{
				var c = oName[i];
				if (IsInvalidCharacter(c))
					nName = nName.Replace(c.ToString(), "");
			}
			return nName;
		}

		/// <summary>
		/// Uses <seealso cref="Process.Start(ProcessStartInfo)"/> to execute the url and open the users default browser.
		/// </summary>
		/// <param name="param">
		///		<seealso cref="string"/> should be in the format of https://<seealso cref="Uri"/>
		/// </param>
		internal static void ShowHelpTopic(object param)
		{
			try
			{
				// A non-string argument makes the cast throw; that exception is logged and
				// swallowed.
				ShowHelpTopic((string)param);
			}
			catch (Exception ex)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogException(ex, flush: false);
			}
		}

		internal static void ShowHelpTopic(string helpContextId)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(helpContextId) == true)
					return;

				// Anything starting with "http" is opened through the shell's default handler;
				// every other non-blank value is treated as a help topic id.
				if (helpContextId.StartsWith("http"))
				{
					try
					{
						Process.Start(new ProcessStartInfo
						{
							FileName = helpContextId,
							UseShellExecute = true
						});
					}
					catch (Exception ex)
					{
						var msg = $"Error launching web browser for url: {helpContextId}";
						ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Debug, msg);
						ProDiagnosticsEventLogger.Instance?.EventLogException(ex, flush: false);
					}
				}
				else
				{
					FrameworkApplication.ShowHelpTopic(helpContextId);
				}
			}
			catch (Exception ex)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogException(ex, flush: false);
			}
		}

		internal static class CursorHelper
		{
			#region Methods
			internal static System.Windows.Input.Cursor GetCursor(string cursorFile, bool scaleWithDpi = true)
			{
				try
				{
					// A missing resource or a failing load falls back to the arrow cursor, so
					// callers always receive a cursor.
					var resourceStream = System.Windows.Application.GetResourceStream(new Uri(cursorFile, UriKind.Relative));
					if (resourceStream == null)
						return System.Windows.Input.Cursors.Arrow;
					return new System.Windows.Input.Cursor(resourceStream.Stream, scaleWithDpi);
				}
				catch (Exception ex)
				{
					ProDiagnosticsEventLogger.Instance?.EventLogException(ex, flush: false);
				}
				return System.Windows.Input.Cursors.Arrow;
			}
			#endregion
			#region Properties

			/// <summary>
			/// Each cursor is loaded once on first access and shared after that.
			/// </summary>
			internal static readonly Lazy<System.Windows.Input.Cursor> CachedOpenHandPanCursor = new(() =>
				GetCursor("/ArcGIS.Desktop.Resources;component/Cursors/openhand.cur"));

			internal static readonly Lazy<System.Windows.Input.Cursor> CachedPanningCursor = new(() =>
				GetCursor("/ArcGIS.Desktop.Resources;component/Cursors/PanDrag.cur"));

			internal static readonly Lazy<System.Windows.Input.Cursor> CachedSelectByRectangleCursor = new(() =>
				GetCursor("/ArcGIS.Desktop.Resources;component/Cursors/selectbyrectangle.cur"));

			internal static readonly Lazy<System.Windows.Input.Cursor> CachedZoomingCursor = new(() =>
				GetCursor("/ArcGIS.Desktop.Resources;component/Cursors/ZoomIn.cur"));
			#endregion
		}
	}
}
