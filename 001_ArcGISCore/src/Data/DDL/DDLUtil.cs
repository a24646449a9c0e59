/*
 * Turns DDL descriptions into XML elements and groups per-subtype domain and default-value
 * settings by subtype code. CreateFieldXmlElement and AddShapeDescription each build one element
 * tree; GetSubtypeLevelComponents only reads field descriptions and fills two dictionaries keyed
 * by subtype code. The two helper classes at the end are immutable records that hold one field's
 * subtype-level domain or default value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
	internal static class DDLUtil
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static string GetUnqualifiedName(Definition definition)
		{
			var name = definition.GetName();

			// Only the text after the last period is kept, so "a.b.Parcels" yields "Parcels"; a
			// name with no period is returned unchanged.
			var period = name.LastIndexOf('.');
			if (period != -1)
				return name.Substring(period + 1);

			return name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static XmlElement CreateFieldXmlElement(FieldDescription fieldDescription, string elementName)
		{
			// The element is created in a fresh document of its own, so a caller that adds it to
			// another XmlDocument must import it there first.
			var xmlDoc = new XmlDocument();

			//<field> element
			var fieldElem = xmlDoc.CreateElement(elementName);

			//<name> element
			var nameElem = xmlDoc.CreateElement("name");
			nameElem.InnerText = fieldDescription.Name;
			fieldElem.AppendChild(nameElem);

			//<alias> element
			if (!string.IsNullOrEmpty(fieldDescription.AliasName))
			{
				var aliasNameElem = xmlDoc.CreateElement("alias");
				aliasNameElem.InnerText = fieldDescription.AliasName;
				fieldElem.AppendChild(aliasNameElem);
			}

			// A null default value adds no default_value element at all, rather than an empty one.
			var defaultValue = fieldDescription.GetDefaultValue();
			if (defaultValue != null)
			{
				//<default_value> element
				var defaultValueElem = xmlDoc.CreateElement("default_value");
				// ToString uses the current thread culture here, so numeric defaults follow that
				// culture's formatting.
				defaultValueElem.InnerText = defaultValue.ToString();
				fieldElem.AppendChild(defaultValueElem);
			}

			var domainDescription = fieldDescription.GetDomainDescription();
			if (domainDescription != null)
			{
				//<domain_description> element
				var domainElem = xmlDoc.CreateElement("domain_description");

				//<domain_name> element
				var domainNameElem = xmlDoc.CreateElement("domain_name");
				domainNameElem.InnerText = domainDescription.Name;
				domainElem.AppendChild(domainNameElem);

				//<domain_field_type> element
				var domainFieldTypeElem = xmlDoc.CreateElement("domain_field_type");
				domainFieldTypeElem.InnerText = domainDescription.FieldType.ToString();
				domainElem.AppendChild(domainFieldTypeElem);

				//<domain_type> element
				var domainTypeElem = xmlDoc.CreateElement("domain_type");
				// The check compares exact runtime types, so a subclass of either domain
				// description falls to the exception, and no domain_description element is
				// appended.
				if (domainDescription.GetType() == typeof(CodedValueDomainDescription))
					domainTypeElem.InnerText = "CodedValueDomain";
				else if (domainDescription.GetType() == typeof(RangeDomainDescription))
					domainTypeElem.InnerText = "RangeDomain";
				else
					throw new ArgumentException("Invalid domain description.");
				domainElem.AppendChild(domainTypeElem);
				fieldElem.AppendChild(domainElem);
			}

			//<field_type> element
			var fieldTypeElem = xmlDoc.CreateElement("field_type");
			fieldTypeElem.InnerText = fieldDescription.FieldType.ToString();
			fieldElem.AppendChild(fieldTypeElem);

			//<is_nullable> element
			var isNullableElem = xmlDoc.CreateElement("is_nullable");
			// Written as lowercase "true"/"false" explicitly, because bool.ToString would give
			// "True"/"False".
			isNullableElem.InnerText = fieldDescription.IsNullable ? "true" : "false";
			fieldElem.AppendChild(isNullableElem);

			//<length> element
			var lengthElem = xmlDoc.CreateElement("length");
			lengthElem.InnerText = fieldDescription.Length.ToString();
			fieldElem.AppendChild(lengthElem);

			//<precision> element
			var precisionElem = xmlDoc.CreateElement("precision");
			precisionElem.InnerText = fieldDescription.Precision.ToString();
			fieldElem.AppendChild(precisionElem);

			//<scale> element
			var scaleElem = xmlDoc.CreateElement("scale");
			scaleElem.InnerText = fieldDescription.Scale.ToString();
			fieldElem.AppendChild(scaleElem);

			return fieldElem;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static (Dictionary<int, List<SubtypeLevelDomainHelper>> domainHelpers,
			Dictionary<int, List<SubtypeLevelDefaultValueHelper>> defaultValueHelpers) GetSubtypeLevelComponents(
			IReadOnlyList<FieldDescription> fieldDescriptions, Dictionary<int, string> subtypes)
		{
			// Each dictionary maps a subtype code to one entry per field that sets something for
			// that subtype. Fields are visited in list order, so each list keeps field order.
			var subtypeLevelDomainDescriptions = new Dictionary<int, List<SubtypeLevelDomainHelper>>();
			var subtypeLevelDefaultValues = new Dictionary<int, List<SubtypeLevelDefaultValueHelper>>();

			foreach (var fieldDescription in fieldDescriptions)
			{
				foreach (var pair in fieldDescription.SubtypeCodeToDomainMapping)
				{
					int subtypeCode = pair.Key;
					// Codes missing from subtypes are skipped. For example, with subtypes {1, 2}
					// and a mapping {1→D, 5→E}, only code 1 gets an entry for this field.
					if (subtypes.ContainsKey(subtypeCode))
					{
						var description = new SubtypeLevelDomainHelper(fieldDescription.Name, pair.Value);
						List<SubtypeLevelDomainHelper> descriptions;
						// The first hit for a code creates its list, and later fields append to
						// that same list.
						if (subtypeLevelDomainDescriptions.TryGetValue(subtypeCode, out descriptions))
							descriptions.Add(description);
						else
							subtypeLevelDomainDescriptions.Add(subtypeCode,
								new List<SubtypeLevelDomainHelper> { description });
					}
				}

				foreach (var pair in fieldDescription.SubtypeCodeToDefaultValueMapping)
				{
					int subtypeCode = pair.Key;
					if (subtypes.ContainsKey(subtypeCode))
					{
						// Field type and precision travel with the value, so the consumer can
						// interpret the raw object without the field description.
						var description = new SubtypeLevelDefaultValueHelper(fieldDescription.Name,
							fieldDescription.FieldType, fieldDescription.Precision, pair.Value);
						List<SubtypeLevelDefaultValueHelper> descriptions;
						if (subtypeLevelDefaultValues.TryGetValue(subtypeCode, out descriptions))
							descriptions.Add(description);
						else
							subtypeLevelDefaultValues.Add(subtypeCode,
								new List<SubtypeLevelDefaultValueHelper> { description });
					}
				}
			}

			// Both dictionaries are empty when no field maps any known subtype code, and a code
			// appears only if at least one field uses it.
			return (subtypeLevelDomainDescriptions, subtypeLevelDefaultValues);
		}

		internal static XmlElement AddShapeDescription(XmlDocument xml, ShapeDescription shapeDescription)
		{
			// Elements are appended in a fixed order: shape_name, geometry_type, has_m, has_z,
			// then spatial_reference.
			var shapeDescriptionElem = xml.CreateElement("shape_description");
			var shapeNameElem = xml.CreateElement("shape_name");
			shapeNameElem.InnerText = shapeDescription.Name;
			shapeDescriptionElem.AppendChild(shapeNameElem);
			var geometryTypeElem = xml.CreateElement("geometry_type");
			geometryTypeElem.InnerText = shapeDescription.GeometryType.ToString();
			shapeDescriptionElem.AppendChild(geometryTypeElem);
			var hasMElem = xml.CreateElement("has_m");
			hasMElem.InnerText = shapeDescription.HasM ? "true" : "false";
			shapeDescriptionElem.AppendChild(hasMElem);
			var hasZElem = xml.CreateElement("has_z");
			hasZElem.InnerText = shapeDescription.HasZ ? "true" : "false";
			shapeDescriptionElem.AppendChild(hasZElem);
			var spatialRefElem = xml.CreateElement("spatial_reference");
			// LoadXml replaces the whole content of the passed document with the spatial reference
			// XML. Its root element, reached through FirstChild, becomes the only child of
			// spatial_reference.
			xml.LoadXml(shapeDescription.SpatialReference.ToXml());
			var srXml = xml.FirstChild as XmlElement;
			spatialRefElem.AppendChild(srXml);
			shapeDescriptionElem.AppendChild(spatialRefElem);
			return shapeDescriptionElem;
		}
	}

	#region SubtypeLevelDomainHelper class

	/// <summary>
	/// Pairs a field name with the domain that one subtype assigns to that field.
	/// </summary>
	internal class SubtypeLevelDomainHelper
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SubtypeLevelDomainHelper(string fieldName, DomainDescription domainDescription)
		{
			FieldName = fieldName;
			DomainDescription = domainDescription;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string FieldName { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DomainDescription DomainDescription { get; }
	}

	#endregion

	#region SubtypeLevelDefaultValueHelper class

	/// <summary>
	/// Pairs a field name, its type and precision with the default value that one subtype assigns
	/// to that field.
	/// </summary>
	internal class SubtypeLevelDefaultValueHelper
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SubtypeLevelDefaultValueHelper(string fieldName, FieldType fieldType, int fieldPrecision,
			object subtypeLevelDefaultValue)
		{
			FieldName = fieldName;
			FieldType = fieldType;
			FieldPrecision = fieldPrecision;
			DefaultValue = subtypeLevelDefaultValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string FieldName { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FieldType FieldType { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int FieldPrecision { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object DefaultValue { get; }
	}

	#endregion
}
