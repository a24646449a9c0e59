using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A feature table for annotation: the reference scale, class style collection and label id
	/// field names, stored as XML after the base feature table elements.
	/// </summary>
	public class CIMAnnotationTable : CIMBasicFeatureTable
	{
		private const string _xml_element_ActualReferenceScale = "ActualReferenceScale";
		private const string _xml_element_ClassStylesCollection = "ClassStylesCollection";
		private const string _xml_element_HasCreatedStyleCollection = "HasCreatedStyleCollection";
		private const string _xml_element_LabelClassIdField = "LabelClassIdField";
		private const string _xml_element_LabelGlyphIdField = "LabelGlyphIdField";

		/// <summary>
		/// The scale starts at 0, the flag starts false and the field names start null until they
		/// are set or read.
		/// </summary>
		private double _actualReferenceScale;
		private CIMAnnoClassStyleCollection _classStylesCollection;
		private bool _hasCreatedStyleCollection;
		private string _labelClassIdField;
		private string _labelGlyphIdField;

		/// <summary>
		/// Get the actual reference scale of this annotation layer. <br />
		/// The reference scale value of an annotation featue class is stored in the ActualReferenceScale field. <br />
		/// The reference scale is only accessible for a feature class opened in standalone. <br />
		/// The actual scale of the annotation is set when the standalone feature class with annotation is placed in a map, <br />
		/// using the Actual Scale. <br />
		/// </summary>
		public double ActualReferenceScale
		{
			get { return _actualReferenceScale; }
			set { _actualReferenceScale = value; RaisePropertyChanged(_xml_element_ActualReferenceScale); }
		}

		/// <summary>
		///  Gets the Annotation classes collection.
		/// </summary>
		public CIMAnnoClassStyleCollection ClassStylesCollection
		{
			get { return _classStylesCollection; }
			set { _classStylesCollection = value; RaisePropertyChanged(_xml_element_ClassStylesCollection); }
		}

		/// <summary>
		/// Indicates whether the styles collection in this CIMAnnotationTable has been created. <br />
		/// If false then the AddStylesCollectionToCIMAnnotationTable function needs to be called. <br />
		/// This will only happen for placed annotation feature classes.
		/// </summary>
		public bool HasCreatedStyleCollection
		{
			get { return _hasCreatedStyleCollection; }
			set { _hasCreatedStyleCollection = value; RaisePropertyChanged(_xml_element_HasCreatedStyleCollection); }
		}

		/// <summary>
		/// Gets the label class id field.
		/// </summary>
		public string LabelClassIdField
		{
			get { return _labelClassIdField; }
			set { _labelClassIdField = value; RaisePropertyChanged(_xml_element_LabelClassIdField); }
		}

		/// <summary>
		/// Gets the label marker id field.
		/// </summary>
		public string LabelGlyphIdField
		{
			get { return _labelGlyphIdField; }
			set { _labelGlyphIdField = value; RaisePropertyChanged(_xml_element_LabelGlyphIdField); }
		}

		/// <summary>
		/// The base class is checked first. A false return means the element is neither a base
		/// element nor one of these five.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			else if (reader.Name == _xml_element_ActualReferenceScale)
			{
				_actualReferenceScale = reader.ReadBasicElement<double>();
				return true;
			}
			else if (reader.Name == _xml_element_ClassStylesCollection)
			{
				_classStylesCollection = reader.ReadCIMElement<CIMAnnoClassStyleCollection>();
				return true;
			}
			else if (reader.Name == _xml_element_HasCreatedStyleCollection)
			{
				_hasCreatedStyleCollection = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_LabelClassIdField)
			{
				_labelClassIdField = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_LabelGlyphIdField)
			{
				_labelGlyphIdField = reader.ReadBasicElement<string>();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// The base elements are written first, then these five in the order that ReadXmlElement
		/// checks them.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ActualReferenceScale, _actualReferenceScale);
			writer.WriteElement(_xml_element_ClassStylesCollection, _classStylesCollection);
			writer.WriteElement(_xml_element_HasCreatedStyleCollection, _hasCreatedStyleCollection);
			writer.WriteElement(_xml_element_LabelClassIdField, _labelClassIdField);
			writer.WriteElement(_xml_element_LabelGlyphIdField, _labelGlyphIdField);
		}
	}
}
