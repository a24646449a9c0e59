/*
 * Builds the operation token for creating, deleting or renaming a feature dataset: create-style
 * operations append the dataset's spatial reference XML to the base OperationsXml.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
	public class FeatureDatasetToken : Token
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable CS1591
        internal FeatureDatasetDescription _featureDatasetDescription;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureDatasetToken(string operation, FeatureDatasetDescription featureDatasetDescription)
			: base(operation, featureDatasetDescription.Name)
		{
			// Delete needs only the name, so the base XML is kept and _featureDatasetDescription
			// stays null.
			if (operation.Equals("DeleteFeatureDataset"))
				return;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(OperationsXml);
			// temp keeps the operation root before the next LoadXml replaces the document's
			// content, so the loaded spatial reference can be wrapped and appended under it.
			XmlNode temp = xmlDoc.FirstChild;
			XmlElement spatialReferenceXmlElement = xmlDoc.CreateElement("spatial_reference");
			xmlDoc.LoadXml(featureDatasetDescription.SpatialReference.ToXml());
			XmlElement node = xmlDoc.FirstChild as XmlElement;
			spatialReferenceXmlElement.AppendChild(node);
			temp.AppendChild(spatialReferenceXmlElement);
			OperationsXml = temp.OuterXml;

			_featureDatasetDescription = featureDatasetDescription;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureDatasetToken(string operation, FeatureDatasetDescription featureDatasetDescription, string newName)
			: base(operation, featureDatasetDescription.Name, newName)
		{
			// Any operation other than the exact, case-sensitive rename string throws.
			if (!operation.Equals("RenameFeatureDataset"))
				throw new InvalidOperationException();

			_featureDatasetDescription = new FeatureDatasetDescription(newName, featureDatasetDescription.SpatialReference);
		}
#pragma warning restore CS1591
	}
}
