/*
 * Extends the table operation XML with a shape_description element that holds the shape name,
 * geometry type, M and Z flags and the spatial reference's own XML. The base TableToken
 * constructor first builds the operation, alias and field XML. This constructor then parses that
 * string again, appends the shape block and stores the result back into OperationsXml, along with
 * the description.
 */
using ArcGIS.Core.Data;
using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class FeatureClassToken : TableToken
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassDescription _featureClassDescription;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassToken(string operation, FeatureClassDescription featureClassDescription)
			: base(operation, featureClassDescription)
		{
			// Delete operations carry only the operation and object name, so no shape block is
			// added and _featureClassDescription stays unset.
			if (operation.Equals("DeleteTable"))
			{
				return;
			}
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(base.OperationsXml);
			XmlNode firstChild = xmlDocument.FirstChild;
			XmlElement shapeDescriptionElement = xmlDocument.CreateElement("shape_description");
			XmlElement shapeNameElement = xmlDocument.CreateElement("shape_name");
			shapeNameElement.InnerText = featureClassDescription.ShapeDescription.Name;
			shapeDescriptionElement.AppendChild(shapeNameElement);
			XmlElement geometryTypeElement = xmlDocument.CreateElement("geometry_type");
			geometryTypeElement.InnerText = featureClassDescription.ShapeDescription.GeometryType.ToString();
			shapeDescriptionElement.AppendChild(geometryTypeElement);
			XmlElement hasMElement = xmlDocument.CreateElement("has_m");
			// The flags are written as lowercase "true" or "false" rather than in bool.ToString's
			// capitalized form.
			hasMElement.InnerText = (featureClassDescription.ShapeDescription.HasM ? "true" : "false");
			shapeDescriptionElement.AppendChild(hasMElement);
			XmlElement hasZElement = xmlDocument.CreateElement("has_z");
			hasZElement.InnerText = (featureClassDescription.ShapeDescription.HasZ ? "true" : "false");
			shapeDescriptionElement.AppendChild(hasZElement);
			XmlElement spatialReferenceElement = xmlDocument.CreateElement("spatial_reference");
			// Reloading the same document replaces its content, but firstChild and the new spatial
			// reference root still belong to one document, so the root can be appended without
			// ImportNode.
			xmlDocument.LoadXml(featureClassDescription.ShapeDescription.SpatialReference.ToXml());
			XmlElement newChild = xmlDocument.FirstChild as XmlElement;
			spatialReferenceElement.AppendChild(newChild);
			shapeDescriptionElement.AppendChild(spatialReferenceElement);
			firstChild.AppendChild(shapeDescriptionElement);
			// The shape block comes after field_descriptions because the base constructor appended
			// those first.
			base.OperationsXml = firstChild.OuterXml;
			_featureClassDescription = featureClassDescription;
		}
	}
}
