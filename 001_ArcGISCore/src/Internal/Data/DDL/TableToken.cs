/*
 * Builds the XML for create and delete table operations. The base Token supplies the operation and
 * object names. For operations other than delete, this constructor parses that XML again, adds an
 * optional table alias and one field_description element per field, and stores the larger string
 * back into OperationsXml. FeatureClassToken builds on this result.
 */
using ArcGIS.Core.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public class TableToken : Token
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableDescription _tableDescription;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableToken(string operation, TableDescription tableDescription)
			: base(operation, tableDescription)
		{
			// DeleteTable needs only the object name, so the XML stays as the base built it and
			// _tableDescription remains unset.
			if (operation.Equals("DeleteTable"))
			{
				return;
			}
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(OperationsXml);
			XmlNode firstChild = xmlDocument.FirstChild;
			// The alias element is left out when the alias is null or empty.
			if (!string.IsNullOrEmpty(tableDescription.AliasName))
			{
				XmlElement tableAliasElement = xmlDocument.CreateElement("table_alias");
				tableAliasElement.InnerText = tableDescription.AliasName;
				firstChild.AppendChild(tableAliasElement);
			}
			IReadOnlyList<FieldDescription> fieldDescriptions = tableDescription.FieldDescriptions;
			XmlElement fieldDescriptionsElement = xmlDocument.CreateElement("field_descriptions");
			// Fields are written in list order, and an empty list gives an empty
			// field_descriptions element.
			foreach (FieldDescription item in fieldDescriptions)
			{
				// ImportNode is needed because CreateFieldXmlElement builds each element in its
				// own document, and XmlDocument refuses nodes owned by another document.
				XmlElement newChild = xmlDocument.ImportNode(CreateFieldXmlElement(item), deep: true) as XmlElement;
				fieldDescriptionsElement.AppendChild(newChild);
			}
			firstChild.AppendChild(fieldDescriptionsElement);
			OperationsXml = firstChild.OuterXml;
			_tableDescription = tableDescription;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private XmlElement CreateFieldXmlElement(FieldDescription fieldDescription)
		{
			XmlDocument xmlDocument = new XmlDocument();
			XmlElement fieldElement = xmlDocument.CreateElement("field_description");
			XmlElement nameElement = xmlDocument.CreateElement("name");
			nameElement.InnerText = fieldDescription.Name;
			fieldElement.AppendChild(nameElement);
			if (!string.IsNullOrEmpty(fieldDescription.AliasName))
			{
				XmlElement aliasElement = xmlDocument.CreateElement("alias");
				aliasElement.InnerText = fieldDescription.AliasName;
				fieldElement.AppendChild(aliasElement);
			}
			if (fieldDescription.DefaultValue != null)
			{
				XmlElement defaultValueElement = xmlDocument.CreateElement("default_value");
				defaultValueElement.InnerText = fieldDescription.DefaultValue.ToString();
				fieldElement.AppendChild(defaultValueElement);
			}
			if (fieldDescription.DomainDescription != null)
			{
				XmlElement domainElement = xmlDocument.CreateElement("domain");
				domainElement.InnerText = fieldDescription.DomainDescription.Name;
				fieldElement.AppendChild(domainElement);
			}
			XmlElement fieldTypeElement = xmlDocument.CreateElement("field_type");
			// The enum name is written, for example "String" or "Integer".
			fieldTypeElement.InnerText = fieldDescription.FieldType.ToString();
			fieldElement.AppendChild(fieldTypeElement);
			XmlElement isNullableElement = xmlDocument.CreateElement("is_nullable");
			// Written as lowercase "true" or "false", matching the other flags in the operation
			// XML.
			isNullableElement.InnerText = (fieldDescription.IsNullable ? "true" : "false");
			fieldElement.AppendChild(isNullableElement);
			XmlElement lengthElement = xmlDocument.CreateElement("length");
			// Length, precision and scale are written even when they are 0; for example, a field
			// from CreateIntegerField gives 0 for all three.
			lengthElement.InnerText = fieldDescription.Length.ToString();
			fieldElement.AppendChild(lengthElement);
			XmlElement precisionElement = xmlDocument.CreateElement("precision");
			precisionElement.InnerText = fieldDescription.Precision.ToString();
			fieldElement.AppendChild(precisionElement);
			XmlElement scaleElement = xmlDocument.CreateElement("scale");
			scaleElement.InnerText = fieldDescription.Scale.ToString();
			fieldElement.AppendChild(scaleElement);
			return fieldElement;
		}
	}
}
