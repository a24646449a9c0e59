/*
 * Queues schema operations against a local or remote geodatabase and runs them all in one native
 * call. Create and Delete each add a Token whose operation XML is built straight away. Build wraps
 * all queued XML in one operations element, empties the queue, passes the XML to the native
 * builder and turns each returned result entry into a text message in ErrorMessages. Static
 * helpers create and delete file geodatabases directly through the native layer.
 */
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class SchemaBuilder
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Geodatabase _geodatabase;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly List<Token> _tokens;

		/// <summary>
		/// Refilled by each Build, so it holds messages from the latest run only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly List<string> _errorMessages;

		public IReadOnlyList<string> ErrorMessages => _errorMessages;

		public SchemaBuilder(Geodatabase geodatabase)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(geodatabase, "geodatabase");
			geodatabase.ValidateCall();
			GeodatabaseType geodatabaseType = geodatabase.GetGeodatabaseType();
			// Only the LocalDatabase and RemoteDatabase types are accepted, and every other type
			// throws.
			if (geodatabaseType != GeodatabaseType.LocalDatabase && geodatabaseType != GeodatabaseType.RemoteDatabase)
			{
				throw new ArgumentException("SchemaBuilder does not support this type of geodatabase.");
			}
			_geodatabase = geodatabase;
			_tokens = new List<Token>();
			_errorMessages = new List<string>();
		}

		public static Geodatabase CreateGeodatabase(FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(fileGeodatabaseConnectionPath, "fileGeodatabaseConnectionPath");
			string localPath;
			// Creation is refused when the target folder already exists.
			if (Directory.Exists(localPath = fileGeodatabaseConnectionPath.Path.LocalPath))
			{
				throw new GeodatabaseWorkspaceException("The workspace already exists.");
			}
			// Paths of 216 or more characters are refused before any native call.
			if (localPath.Length > 215)
			{
				throw new ArgumentException("The length of the local path cannot exceed 215 characters.");
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(localPath);
			// The native call takes the parent folder and the geodatabase folder name separately;
			// for example, C:\Data\Roads.gdb gives C:\Data and Roads.gdb.
			string directory = directoryInfo.Parent.FullName;
			string fileName = Path.GetFileName(localPath);
			if (!fileName.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("The geodatabase name is invalid.");
			}
			string geodatabaseName = fileName?.Trim() ?? string.Empty;
			// The name must end in .gdb and have at least one character before it, so "a.gdb"
			// passes and ".gdb" is refused.
			if (geodatabaseName.Length < 5)
			{
				throw new ArgumentException("The geodatabase name is invalid.");
			}
			try
			{
				IntPtr geodatabaseHandle = ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_CreateFileGeodatabase(directory, geodatabaseName);
				return new Geodatabase(geodatabaseHandle, false);
			}
			catch (COMException ex)
			{
				// COM failures are rethrown as geodatabase exceptions.
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		public static void DeleteGeodatabase(FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(fileGeodatabaseConnectionPath, "fileGeodatabaseConnectionPath");
			string localPath;
			if (!Directory.Exists(localPath = fileGeodatabaseConnectionPath.Path.LocalPath))
			{
				throw new GeodatabaseNotFoundOrOpenedException();
			}
			if (localPath.Length > 215)
			{
				throw new ArgumentException("The length of the local path cannot exceed 215 characters.");
			}
			try
			{
				ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_DeleteFileGeodatabase(localPath);
			}
			catch (COMException ex)
			{
				// This HResult is reported as the geodatabase being not found or open; any other
				// COM error is translated.
				if (ex.HResult == -2147467259)
				{
					throw new GeodatabaseNotFoundOrOpenedException();
				}
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		public bool Build()
		{
			_geodatabase.ValidateCall();
			// An empty queue throws, and this includes a second Build straight after a successful
			// one, because each Build clears the queue.
			if (_tokens.Count < 1)
			{
				throw new InvalidOperationException("There are no operations to run.");
			}
			XmlDocument xmlDocument = new XmlDocument();
			XmlNode xmlNode = xmlDocument.AppendChild(xmlDocument.CreateElement("operations"));
			foreach (Token token in _tokens)
			{
				// Each LoadXml replaces the document's content, but the detached operations
				// element belongs to the same document, so each token's root can be moved into it.
				xmlDocument.LoadXml(token.OperationsXml);
				xmlNode.AppendChild(xmlDocument.FirstChild);
			}
			// The queue and the old messages are cleared before the native call, so the queued
			// tokens are gone even if that call throws.
			_tokens.Clear();
			_errorMessages.Clear();
			try
			{
				ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_Build(_geodatabase.Handle, xmlNode.OuterXml, out var operation_results_xml);
				ProcessOperationResults(operation_results_xml);
				// Every result entry adds a message, so true means the native results held no
				// entries.
				return _errorMessages.Count == 0;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		public void Delete(Description description)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(description, "description");
			if (description is TableDescription)
			{
				// FeatureClassDescription qualifies because it derives from TableDescription, and
				// its delete goes out as a plain DeleteTable operation.
				_tokens.Add(new TableToken("DeleteTable", description as TableDescription));
				return;
			}
			throw new ArgumentException("This type of object cannot be deleted.");
		}

		public TableToken Create(TableDescription tableDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(tableDescription, "tableDescription");
			// The token's XML is fixed at this point, so later changes to the description are not
			// sent by Build.
			TableToken tableToken = new TableToken("CreateTable", tableDescription);
			_tokens.Add(tableToken);
			return tableToken;
		}

		public FeatureClassToken Create(FeatureClassDescription featureClassDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, "featureClassDescription");
			// Feature class descriptions take this overload rather than the TableDescription one,
			// which adds the shape block.
			FeatureClassToken featureClassToken = new FeatureClassToken("CreateFeatureClass", featureClassDescription);
			_tokens.Add(featureClassToken);
			return featureClassToken;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ProcessOperationResults(string operationResultsXml)
		{
			StringBuilder stringBuilder = new StringBuilder();
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(operationResultsXml);
			XmlNode firstChild = xmlDocument.FirstChild;
			// Each child of the results root is one operation result, read in order: two header
			// lines, then an HResult whose code becomes a detailed error text (a value that cannot
			// be parsed counts as 0), then the elapsed seconds.
			XmlNode xmlNode = firstChild.FirstChild;
			while (xmlNode != null)
			{
				for (int i = 0; i < 2; i++)
				{
					XmlNode headerNode = xmlNode.FirstChild;
					stringBuilder.AppendLine(headerNode.InnerText);
					xmlNode.RemoveChild(headerNode);
				}
				XmlNode valueNode = xmlNode.FirstChild;
				if (!int.TryParse(valueNode.InnerText, out var result))
				{
					result = 0;
				}
				string detailedErrorIfApplicable = GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(GeodatabaseExceptionUtil.ParseSCodeFromHResult(result));
				stringBuilder.AppendLine("Error: " + detailedErrorIfApplicable);
				xmlNode.RemoveChild(valueNode);
				valueNode = xmlNode.FirstChild;
				stringBuilder.AppendLine("Elapsed Time: " + valueNode.InnerText + " seconds");
				xmlNode.RemoveChild(valueNode);
				_errorMessages.Add(stringBuilder.ToString());
				// Removing the processed entry makes the next entry the first child, and the loop
				// runs until the root is empty.
				firstChild.RemoveChild(xmlNode);
				xmlNode = firstChild.FirstChild;
				stringBuilder.Clear();
			}
		}
	}
}
