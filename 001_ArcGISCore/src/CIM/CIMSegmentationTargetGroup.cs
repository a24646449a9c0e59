/*
 * Holds a named group of segmentation targets together with text metadata, two time instants, the
 * target array and visualization properties, and converts all of it to and from XML, JSON and a
 * binary stream. Each property setter stores its value and then passes that member's XML element
 * name to RaisePropertyChanged. Every reader and writer override hands control to the base class
 * first and then handles this class's members. The binary pair carries no member names, so its
 * field order is the only thing that lines values up between write and read.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A named group of segmentation targets.
    /// </summary>
    public class CIMSegmentationTargetGroup : CIMObject
    {
        /// <summary>
        /// Identifies this type in binary output; Serialize writes it ahead of the data when
        /// writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("138af9e2-d3ee-45a1-9a6c-6bef6b868b2a");

		#region XML Constants

		/// <summary>
		/// These XML names double as the names passed to RaisePropertyChanged, so renaming one
		/// changes both the XML output and the change notification.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_SegmentationSystem = "SegmentationSystem";
		private const string _xml_element_Description = "Description";
		private const string _xml_element_Author = "Author";
		private const string _xml_element_CreationDate = "CreationDate";
		private const string _xml_element_LastRevisionDate = "LastRevisionDate";
		private const string _xml_element_Targets = "Targets";
		private const string _xml_element_VisualizationProperties = "VisualizationProperties";

		#endregion

		#region Json Constants

		/// <summary>
		/// JSON keys are kept separate from the XML names and use lower camel case, so the two
		/// formats can be changed independently.
		/// </summary>
		private const string _json_property_name = "name";
		private const string _json_property_segmentationSystem = "segmentationSystem";
		private const string _json_property_description = "description";
		private const string _json_property_author = "author";
		private const string _json_property_creationDate = "creationDate";
		private const string _json_property_lastRevisionDate = "lastRevisionDate";
		private const string _json_property_targets = "targets";
		private const string _json_property_visualizationProperties = "visualizationProperties";

		#endregion

		#region Fields

		private string _name;
		private string _segmentationSystem;
		private string _description;
		private string _author;
		/// <summary>
		/// Both dates are TimeInstant objects rather than DateTime, so XML reads them as external
		/// elements and binary and JSON handle them as nested objects.
		/// </summary>
		private TimeInstant _creationDate;
		private TimeInstant _lastRevisionDate;
		/// <summary>
		/// Holds the group's targets; each element is written and read through that target type's
		/// own serialization code.
		/// </summary>
		private CIMSegmentationTarget[] _targets;
		/// <summary>
		/// The profiles and thresholds used to display this group are kept in their own nested
		/// object.
		/// </summary>
		private CIMSegmentationTargetGroupVisualizationProperties _visualizationProperties;

		#endregion
		
		#region XML Accessors

		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		
		/// <summary>
		///Segment schema ID.
		/// </summary>
		public string SegmentationSystem
		{
			get { return _segmentationSystem; }
			set
			{
				_segmentationSystem = value;
				RaisePropertyChanged(_xml_element_SegmentationSystem);
			}
		}
		
		public string Description
		{
			get { return _description; }
			set
			{
				_description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}
		
		public string Author
		{
			get { return _author; }
			set
			{
				_author = value;
				RaisePropertyChanged(_xml_element_Author);
			}
		}
		
		public TimeInstant CreationDate
		{
			get { return _creationDate; }
			set
			{
				_creationDate = value;
				RaisePropertyChanged(_xml_element_CreationDate);
			}
		}
		
		public TimeInstant LastRevisionDate
		{
			get { return _lastRevisionDate; }
			set
			{
				_lastRevisionDate = value;
				RaisePropertyChanged(_xml_element_LastRevisionDate);
			}
		}
		
		public CIMSegmentationTarget[] Targets
		{
			get { return _targets; }
			set
			{
				_targets = value;
				RaisePropertyChanged(_xml_element_Targets);
			}
		}
		
		public CIMSegmentationTargetGroupVisualizationProperties VisualizationProperties
		{
			get { return _visualizationProperties; }
			set
			{
				_visualizationProperties = value;
				RaisePropertyChanged(_xml_element_VisualizationProperties);
			}
		}
		#endregion

		#region XML Serialization

		/// <summary>
		/// Reads an element from xml.
		/// </summary>
		/// <param name="reader">An <see cref="XmlReader" /> instance that contains the serialized data.</param>
		/// <returns>True if the element was recognized and read, false otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so a name it recognizes never
			// reaches the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			// The element names are all distinct, so the order of these checks does not change the
			// result.
			if (reader.Name == _xml_element_Name)
			{
				_name = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_SegmentationSystem)
			{
				_segmentationSystem = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_Description)
			{
				_description = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_Author)
			{
				_author = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			if (reader.Name == _xml_element_CreationDate)
			{
                // Dates are read through ReadExternalElement, unlike the string members, because
                // TimeInstant is not a CIM object type.
                _creationDate = XmlReaderExtensions.ReadExternalElement<TimeInstant>(reader);
				return true;
			}

			if (reader.Name == _xml_element_LastRevisionDate)
			{
                _lastRevisionDate = XmlReaderExtensions.ReadExternalElement<TimeInstant>(reader);
				return true;
			}

			if (reader.Name == _xml_element_Targets)
			{
				// The Targets element holds an array of nested target objects, read in document
				// order.
				_targets = XmlReaderExtensions.ReadCIMArrayElement<CIMSegmentationTarget>(reader);
				return true;
			}

			if (reader.Name == _xml_element_VisualizationProperties)
			{
				_visualizationProperties = XmlReaderExtensions.ReadCIMElement<CIMSegmentationTargetGroupVisualizationProperties>(reader);
				return true;
			}

			// Returning false reports an element this class does not recognize, leaving the
			// decision about it to the caller.
			return false;
		}

		/// <summary>
		/// Writes the elements to xml.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter" /> that will receive the xml.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base members are written first and this class's members after them, in the same
			// order the fields are declared.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_SegmentationSystem, _segmentationSystem, false);
			writer.WriteElement(_xml_element_Description, _description, false);
			writer.WriteElement(_xml_element_Author, _author, false);
			writer.WriteElement(_xml_element_CreationDate, _creationDate, false);
			writer.WriteElement(_xml_element_LastRevisionDate, _lastRevisionDate, false);
			// Targets goes through WriteArrayElement because it is an array of objects rather than
			// a single value.
			writer.WriteArrayElement(_xml_element_Targets, _targets, false);
			writer.WriteElement(_xml_element_VisualizationProperties, _visualizationProperties, false);
		}

		#endregion

		#region JSON Serialization

		/// <summary>
		/// JSON output adds the base properties first, then this class's properties under their
		/// camel-case keys.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_segmentationSystem, _segmentationSystem, true);
			jObject.AddValueProperty(_json_property_description, _description, true);
			jObject.AddValueProperty(_json_property_author, _author, true);
			// Both dates go through AddCIMObjectProperty with the settings, so each is written as
			// a nested JSON object rather than a plain value.
			jObject.AddCIMObjectProperty(_json_property_creationDate, _creationDate, settings);
			jObject.AddCIMObjectProperty(_json_property_lastRevisionDate, _lastRevisionDate, settings);
			// The target array is passed the same settings, so every nested target is serialized
			// the same way as the group.
			jObject.AddCIMObjectArrayProperty(_json_property_targets, _targets, settings);
			jObject.AddCIMObjectProperty(_json_property_visualizationProperties, _visualizationProperties, settings);

		}

		/// <summary>
		/// Members are read by key, so the order of these calls does not affect the result, unlike
		/// the binary reader.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_segmentationSystem, ref _segmentationSystem);
			jObject.TrySetSimpleMember(_json_property_description, ref _description);
			jObject.TrySetSimpleMember(_json_property_author, ref _author);
			// Both dates and the visualization properties are read as nested objects using the
			// deserialization settings.
			jObject.TrySetCIMObjectMember(_json_property_creationDate, ref _creationDate, settings);
			jObject.TrySetCIMObjectMember(_json_property_lastRevisionDate, ref _lastRevisionDate, settings);
			// The target array is filled through a reference to the field, so the helper writes
			// directly into _targets.
			jObject.TrySetCIMObjectArrayMember(_json_property_targets, ref _targets, settings);
			jObject.TrySetCIMObjectMember(_json_property_visualizationProperties, ref _visualizationProperties, settings);
		}

		/// <summary>
		/// Creates a <see cref="CIMSegmentationTargetGroup"/> object from a Json string that represents a <see cref="CIMSegmentationTargetGroup"/> object.
		/// </summary>
		/// <param name="json">The Json string.</param>
		/// <param name="settings">Optional deserialization settings.</param>
		/// <returns>A <see cref="CIMSegmentationTargetGroup"/> object.</returns>
		public static CIMSegmentationTargetGroup FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses the text and builds a group through the shared JSON helper, passing the
			// optional settings along unchanged.
			return JsonUtils.FromJson<CIMSegmentationTargetGroup>(json, settings);
		}

		/// <summary>
		/// Serializes the current <see cref="CIMSegmentationTargetGroup"/> object to a Json string.
		/// </summary>
		/// <param name="settings">Optional serialization settings.</param>
		/// <returns>The Json string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of the current <see cref="CIMSegmentationTargetGroup"/> object.
		/// </summary>
		/// <returns>A <see cref="CIMSegmentationTargetGroup"/> object.</returns>
        public CIMSegmentationTargetGroup Clone()
        {
            // The copy is made through a JSON helper rather than member by member.
            return ProJsonUtils.Clone<CIMSegmentationTargetGroup>(this);
        }
        #endregion

        #region Binary Serialization

        /// <summary>
        /// Reads values in exactly the order Serialize writes them: base data, four strings, two
        /// dates, targets, then visualization properties.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Each string uses the character-count size type, which must match the size type
			// Serialize uses for that same string.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_segmentationSystem = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_author = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as cast leaves the field null when the object read from the stream is not a
			// TimeInstant.
			_creationDate = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
			_lastRevisionDate = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
            // The target array is read into the field by reference, matching WriteCIMObjectArray
            // in Serialize.
            BinaryUtil.ReadCIMObjectArray<CIMSegmentationTarget>(ref _targets, reader);
			// As with the dates, an object of any other type read here leaves
			// _visualizationProperties null.
			_visualizationProperties = BinaryUtil.ReadCIMObject(reader) as CIMSegmentationTargetGroupVisualizationProperties;

		}

		/// <summary>
		/// The CLSID goes first so a reader can pick the type before reading its fields.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The base is called with writeCLSID false, so the GUID written above is the only one
			// this method asks for.
			base.Serialize(writer, false);

			// Adding, removing or reordering any of these writes requires the same change in
			// Deserialize, or every later value is read from the wrong bytes.
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_segmentationSystem, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_author, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_creationDate, writer);
			BinaryUtil.WriteCIMObject(_lastRevisionDate, writer);
			BinaryUtil.WriteCIMObjectArray<CIMSegmentationTarget>(_targets, writer);
			BinaryUtil.WriteCIMObject(_visualizationProperties, writer);

		}

		#endregion
	}
}
