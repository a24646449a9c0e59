/*
 * Holds one queued schema operation as an XML string. The constructor writes an operation element
 * containing operation_name and object_name; derived tokens parse it again and extend it, and
 * SchemaBuilder.Build joins these strings together.
 */
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public abstract class Token
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string OperationsXml { get; protected set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Token(string operation, Description description)
		{
			XmlDocument xmlDocument = new XmlDocument();
			XmlNode newChild = xmlDocument.AppendChild(xmlDocument.CreateElement("operation"));
			XmlElement operationNameElement = xmlDocument.CreateElement("operation_name");
			operationNameElement.InnerText = operation;
			newChild.AppendChild(operationNameElement);
			XmlElement objectNameElement = xmlDocument.CreateElement("object_name");
			// The name has already passed the Description checks, so object_name is trimmed and
			// never empty.
			objectNameElement.InnerText = description.Name;
			newChild.AppendChild(objectNameElement);
			OperationsXml = newChild.OuterXml;
		}
	}
}
