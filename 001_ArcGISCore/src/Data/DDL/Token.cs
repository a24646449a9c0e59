using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>Define a token used to construct <see cref="DDLTask"/>s</summary>
	/// <remarks>
	/// <para>Instances of this class encapsulate the information needed to construct individual DDL tasks of database objects such as tables and domains.
	/// The information encapsulated by a token is dependent on the desired DDL task.</para>
	/// <para>After the tokens are constructed, a collection of tokens can be passed to Geodatabase.ExecuteDDL along with the desired DDL execute command.</para>
	/// <para>See the topic <see cref="Geodatabase.ExecuteDDL"/> for an example of how to create a new table.</para>
	/// </remarks>
	/// <seealso cref="Geodatabase.ExecuteDDL"/>
	/// <seealso cref="DatabaseManager.ExecuteDDL(Datastore, IReadOnlyList{Token}, ITransactionToken)"/>
	public abstract class Token
	{
		/// <summary>The xml document containing the information being passed to the core engine.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string OperationsXml { get; protected set; }

		/// <summary>Create a Token.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Token(string operation, string name)
		{
			var xmlDocument = new XmlDocument();

			var firstChild = xmlDocument.AppendChild(xmlDocument.CreateElement("operation"));

			var operationElement = xmlDocument.CreateElement("operation_name");
			operationElement.InnerText = operation;
			firstChild.AppendChild(operationElement);

			var nameElement = xmlDocument.CreateElement("object_name");
			nameElement.InnerText = name;
			firstChild.AppendChild(nameElement);

			OperationsXml = firstChild.OuterXml;
		}

		/// <summary>Create a Token.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Token(string operation, string oldName, string newName)
		{
			// The new name is checked before any XML is built, so a bad name throws and no token
			// is produced.
			ValidateNewName(newName);
			var xmlDocument = new XmlDocument();

			var firstChild = xmlDocument.AppendChild(xmlDocument.CreateElement("operation"));

			var operationElement = xmlDocument.CreateElement("operation_name");
			operationElement.InnerText = operation;
			firstChild.AppendChild(operationElement);

			var nameElement = xmlDocument.CreateElement("object_name");
			nameElement.InnerText = oldName;
			firstChild.AppendChild(nameElement);

			var newNameElement = xmlDocument.CreateElement("new_object_name");
			newNameElement.InnerText = newName;
			firstChild.AppendChild(newNameElement);

			OperationsXml = firstChild.OuterXml;
		}

		#region Toolbox

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ValidateNewName(string newName)
		{
			// The checks apply to the trimmed name, but the untrimmed newName is what gets written
			// into new_object_name.
			var trimmedName = newName?.Trim() ?? string.Empty;
			if (string.IsNullOrEmpty(trimmedName))
			{
				throw new ArgumentException("The new description name cannot be null or empty.");
			}

			// The limit is 160 characters, counted after trimming.
			if (trimmedName.Length > 160)
			{
				throw new ArgumentException("The new description name is too long.");
			}

			if (!IsValidIdentifierName(trimmedName))
			{
				throw new ArgumentException("The new description name has an invalid character.");
			}
		}

		/// <summary>
		/// Subclasses can override this to use different identifier rules. Callers pass a non-empty
		/// string, so name[0] is always in range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool IsValidIdentifierName(string name)
		{
			if (name.IndexOfAny(GeodatabaseUtil.DDL_INVALID_DESCRIPTION_CHARACTERS) != -1)
			{
				return false;
			}
			if (char.IsDigit(name[0]))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The XML is parsed again on every read, with no caching, and the operation_name and
		/// object_name elements are always present because both base constructors write them.
		/// </summary>
		internal (string operation, string objectName) OperationInfo
		{
			get
			{
				if (string.IsNullOrEmpty(OperationsXml))
				{
					return (string.Empty, string.Empty);
				}

				var xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(OperationsXml);
				var operationNode = xmlDocument.FirstChild.SelectSingleNode("operation_name");
				var objectNameNode = xmlDocument.FirstChild.SelectSingleNode("object_name");

				return (operationNode.InnerText, objectNameNode.InnerText);
			}
		}

		#endregion Toolbox
	}
}
