/*
 * Builds the operation for creating or renaming an annotation feature class by adding annotation
 * settings to the operations XML held by the base token. For create operations, Initialize parses
 * OperationsXml, appends one child element per setting to its first node, writes that node back to
 * OperationsXml and keeps the description. Delete operations return before that step. The rename
 * constructor instead rebuilds the description under the new name and copies back the settings
 * that the rebuild resets.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	/// Carries one annotation DDL operation, and its stored description is what the token
	/// constructor of AnnotationFeatureClassDescription copies from.
	/// </summary>
	public sealed class AnnotationFeatureClassToken : FeatureClassToken
	{
		/// <summary>
		/// Set by Initialize or by the rename constructor, and left null for delete operations.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AnnotationFeatureClassDescription _annotationFeatureClassDescription;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AnnotationFeatureClassToken(string operation, AnnotationFeatureClassDescription annotationFeatureClassDescription)
			: base(operation, annotationFeatureClassDescription)
		{
			// The match is case-insensitive; for a delete, no annotation elements are appended and
			// the description field stays null.
			if (operation.Equals("DeleteAnnotationFeatureClass", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			Initialize(annotationFeatureClassDescription);
		}

		/// <summary>
		/// The feature-dataset variant appends the annotation elements for every operation name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AnnotationFeatureClassToken(string operation, FeatureDatasetDescription featureDatasetDescription, AnnotationFeatureClassDescription annotationFeatureClassDescription)
			: base(operation, featureDatasetDescription, annotationFeatureClassDescription)
		{
			Initialize(annotationFeatureClassDescription);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(AnnotationFeatureClassDescription annotationFeatureClassDescription)
		{
			// Preserving whitespace keeps any whitespace inside OperationsXml intact through the
			// rewrite at the end.
			var document = new XmlDocument
			{
				PreserveWhitespace = true
			};
			document.LoadXml(OperationsXml);
			// Elements are appended to the first node of the parsed XML, and only that node is
			// written back.
			var root = document.FirstChild;

			var annotationReferenceScaleXmlElement = document.CreateElement("reference_scale");
			// The scale is written with the invariant culture, so a scale such as 100000.5 always
			// uses a period as its decimal separator.
			annotationReferenceScaleXmlElement.InnerText = annotationFeatureClassDescription.ReferenceScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
			root.AppendChild(annotationReferenceScaleXmlElement);

			// map_units is omitted when MapUnits is null; otherwise the unit's Name is written.
			if (annotationFeatureClassDescription.MapUnits != null)
			{
				var annotationMapUnitsXmlElement = document.CreateElement("map_units");
				annotationMapUnitsXmlElement.InnerText = annotationFeatureClassDescription.MapUnits.Name;
				root.AppendChild(annotationMapUnitsXmlElement);
			}

			var isSymbolIDRequiredXmlElement = document.CreateElement("is_symbol_id_required");
			// Booleans are written as lowercase "true" or "false".
			isSymbolIDRequiredXmlElement.InnerText = (annotationFeatureClassDescription.IsSymbolIDRequired ? "true" : "false");
			root.AppendChild(isSymbolIDRequiredXmlElement);

			var isAutoCreateXmlElement = document.CreateElement("is_auto_create");
			isAutoCreateXmlElement.InnerText = (annotationFeatureClassDescription.IsAutoCreate ? "true" : "false");
			root.AppendChild(isAutoCreateXmlElement);

			var isUpdatedOnShapeChangeXmlElement = document.CreateElement("is_updated_on_shape_change");
			isUpdatedOnShapeChangeXmlElement.InnerText = (annotationFeatureClassDescription.IsUpdatedOnShapeChange ? "true" : "false");
			root.AppendChild(isUpdatedOnShapeChangeXmlElement);

			// Each rebuilt label class with a text symbol gets its ID as SymbolName before
			// serialization, for example ID 2 gives "2"; the whole element is omitted when there
			// are no label classes.
			var labelClassesArray = annotationFeatureClassDescription.LabelClasses.ToArray();
			if (labelClassesArray.Length != 0)
			{
				for (int i = 0; i < labelClassesArray.Length; i++)
				{
					if (labelClassesArray[i].TextSymbol != null)
					{
						labelClassesArray[i].TextSymbol.SymbolName = labelClassesArray[i].ID.ToString();
					}
				}
				var labelClassCollectionXmlElement = document.CreateElement("label_class_collection");
				labelClassCollectionXmlElement.InnerText = XmlUtil.SerializeCartoXObject(labelClassesArray);
				root.AppendChild(labelClassCollectionXmlElement);
			}

			// symbol_collection is written even when Symbols is empty.
			var symbolCollectionXmlElement = document.CreateElement("symbol_collection");
			symbolCollectionXmlElement.InnerText = XmlUtil.SerializeCartoXObject(annotationFeatureClassDescription.Symbols.ToArray());
			root.AppendChild(symbolCollectionXmlElement);

			var placementPropertiesXmlElement = document.CreateElement("general_placement_properties");
			placementPropertiesXmlElement.InnerText = XmlUtil.SerializeCartoXObject(annotationFeatureClassDescription.GeneralPlacementProperties);
			root.AppendChild(placementPropertiesXmlElement);

			bool hasGlobalIDRelationship = false;

			// The linked class is written by name only, and the GlobalID flag is recomputed here
			// with the same field-type test the description uses.
			if (annotationFeatureClassDescription.LinkedFeatureClassDescription != null)
			{
				var linkedFeatureClassXmlElement = document.CreateElement("linked_feature_class");
				linkedFeatureClassXmlElement.InnerText = annotationFeatureClassDescription.LinkedFeatureClassDescription.Name;
				root.AppendChild(linkedFeatureClassXmlElement);

				hasGlobalIDRelationship = annotationFeatureClassDescription.LinkedFeatureClassDescription.FieldDescriptions.Any(f => f.FieldType == Core.Data.FieldType.GlobalID);
			}

			// This element is written even without a link, with the value false.
			var hasGlobalIDRelationshipXmlElement = document.CreateElement("has_global_id_relationship");
			hasGlobalIDRelationshipXmlElement.InnerText = (hasGlobalIDRelationship ? "true" : "false");
			root.AppendChild(hasGlobalIDRelationshipXmlElement);

			OperationsXml = root.OuterXml;

			// Stored last, so it is set only after every element has been appended.
			_annotationFeatureClassDescription = annotationFeatureClassDescription;
		}

		/// <summary>
		/// Only an exact, case-sensitive match of "RenameAnnotationFeatureClass" is accepted; any
		/// other operation name throws InvalidOperationException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AnnotationFeatureClassToken(string operation, AnnotationFeatureClassDescription annotationFeatureClassDescription, string newName)
			: base(operation, annotationFeatureClassDescription, newName)
		{
			if (!operation.Equals("RenameAnnotationFeatureClass"))
			{
				throw new System.InvalidOperationException();
			}

			// Rebuilding through the public constructors reruns all validation and field handling
			// on the existing fields, so a field that fails those checks makes the rename throw.
			if (annotationFeatureClassDescription.LinkedFeatureClassDescription == null)
			{
				_annotationFeatureClassDescription = new AnnotationFeatureClassDescription(newName,
	annotationFeatureClassDescription.FieldDescriptions,
	annotationFeatureClassDescription.ShapeDescription,
	annotationFeatureClassDescription.GeneralPlacementProperties,
	annotationFeatureClassDescription.LabelClasses);
			}
			else
			{
				_annotationFeatureClassDescription = new AnnotationFeatureClassDescription(newName,
					annotationFeatureClassDescription.FieldDescriptions,
					annotationFeatureClassDescription.ShapeDescription,
					annotationFeatureClassDescription.GeneralPlacementProperties,
					annotationFeatureClassDescription.LabelClasses,
					annotationFeatureClassDescription.LinkedFeatureClassDescription);
			}
			// Initialize reset the flags, scale and units to defaults, so they are copied back
			// from the original here, together with the alias.
			_annotationFeatureClassDescription.AliasName = annotationFeatureClassDescription.AliasName;
			_annotationFeatureClassDescription.IsAutoCreate = annotationFeatureClassDescription.IsAutoCreate;
			_annotationFeatureClassDescription.IsSymbolIDRequired = annotationFeatureClassDescription.IsSymbolIDRequired;
			_annotationFeatureClassDescription.IsUpdatedOnShapeChange = annotationFeatureClassDescription.IsUpdatedOnShapeChange;
			_annotationFeatureClassDescription.MapUnits = annotationFeatureClassDescription.MapUnits;
			_annotationFeatureClassDescription.ReferenceScale = annotationFeatureClassDescription.ReferenceScale;
		}
	}
}
