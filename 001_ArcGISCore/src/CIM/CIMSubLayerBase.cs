/*
 * Holds the nine settings shared by every sublayer (description, expanded flag, maximum and
 * minimum scale, name, legend flag, sublayer ID, visibility and service layer ID) and moves them
 * to and from three formats: XML elements, JSON properties and a binary stream. Each public setter
 * stores its value and then raises a property-changed notification, while all three readers assign
 * the fields directly and so bypass the setters. Every read and write method calls the base class
 * first and then handles these fields in one fixed order. Concrete subclasses such as CIMSubLayer
 * write their own class GUID and then call into this class's binary writer.
 */
using System.Collections.Generic; // Required for CIMPropertySet and some of the Serialize methods 

using ArcGIS.Core.CIM;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using System.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a CIMSubLayerBase CIMObject... 
	/// </summary>
	public abstract class CIMSubLayerBase : CIMObject				
	{
		#region Constructor

		/// <summary>
		/// Protected because the class is abstract. A new instance starts with ShowLegends and
		/// Visibility true, ServiceLayerID -1, and every other field at its type default (null,
		/// false or 0).
		/// </summary>
		protected CIMSubLayerBase() { }

		#endregion
		#region Public Properties
		private string _description;
		/// <summary>
		/// Gets or sets the Description value.
		/// </summary>
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
				// The key passed is the XML element name constant. For all nine properties that
				// string equals the property name, so notification listeners see "Description",
				// "Expanded" and so on.
				RaisePropertyChanged(_xml_element_Description);
			}
		}
		private bool _expanded;
		/// <summary>
		/// Gets or sets the Expanded value.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return _expanded;
			}
			set
			{
				_expanded = value;
				RaisePropertyChanged(_xml_element_Expanded);
			}
		}
		private double _maxScale;
		/// <summary>
		/// Gets or sets the MaxScale value.
		/// </summary>
		public double MaxScale
		{
			get
			{
				return _maxScale;
			}
			set
			{
				_maxScale = value;
				RaisePropertyChanged(_xml_element_MaxScale);
			}
		}
		private double _minScale;
		/// <summary>
		/// Gets or sets the MinScale value.
		/// </summary>
		public double MinScale
		{
			get
			{
				return _minScale;
			}
			set
			{
				_minScale = value;
				RaisePropertyChanged(_xml_element_MinScale);
			}
		}
		private string _name;
		/// <summary>
		/// Gets or sets the Name value.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		/// <summary>
		/// The JSON writer is given true as this field's default value, matching this initializer;
		/// keep the two in step if either changes.
		/// </summary>
		private bool _showLegends = true;
		/// <summary>
		/// Gets or sets the ShowLegends value.
		/// </summary>
		public bool ShowLegends
		{
			get
			{
				return _showLegends;
			}
			set
			{
				_showLegends = value;
				RaisePropertyChanged(_xml_element_ShowLegends);
			}
		}
		private string _subLayerID;
		/// <summary>
		/// Gets or sets the SubLayerID value.
		/// </summary>
		public string SubLayerID
		{
			get
			{
				return _subLayerID;
			}
			set
			{
				_subLayerID = value;
				RaisePropertyChanged(_xml_element_SubLayerID);
			}
		}
		private bool _visibility = true;
		/// <summary>
		/// Gets or sets the Visibility value.
		/// </summary>
		public bool Visibility
		{
			get
			{
				return _visibility;
			}
			set
			{
				_visibility = value;
				RaisePropertyChanged(_xml_element_Visibility);
			}
		}
		/// <summary>
		/// -1 is the starting value, and the JSON writer is given -1 as this field's default to
		/// match.
		/// </summary>
		private int _serviceLayerID = -1;
		public int ServiceLayerID
		{
			get
			{
				return _serviceLayerID;
			}
			set
			{
				_serviceLayerID = value;
				RaisePropertyChanged(_xml_element_ServiceLayerID);
			}
		}
		#endregion
		#region Xml Serialization

		#region Public XML Serialization

		#endregion

		#region Protected XML Serialization

		/// <summary>
		/// Read the current element from the XmlReader
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// pass on to base class if we don't recognise the element
			if (base.ReadXmlElement(reader))
				return true;

			// Read the current element, if we recognise it, read it and return true, else return false
			if (reader.Name == _xml_element_Description)
			{
				// Each branch matches one distinct element name, so the order of the checks has no
				// effect. An element absent from the XML leaves its field untouched, so on a new
				// instance Visibility stays true and ServiceLayerID stays -1. Returning false
				// tells the caller the element belongs to neither this class nor its base.
				_description = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_MaxScale)
			{
				_maxScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinScale)
			{
				_minScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ShowLegends)
			{
				_showLegends = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_SubLayerID)
			{
				_subLayerID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Visibility)
			{
				_visibility = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ServiceLayerID)
			{
				// Read as an int, matching the Int32 used by the binary format.
				_serviceLayerID = reader.ReadBasicElement<int>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write the element to the XmlWriter
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Writing the base elements first puts them ahead of this class's nine elements. A
			// subclass that calls this method in turn appends its own elements after these.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Description, _description, false);
			writer.WriteElement(_xml_element_Expanded, _expanded, false);
			writer.WriteElement(_xml_element_MaxScale, _maxScale, false);
			writer.WriteElement(_xml_element_MinScale, _minScale, false);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_ShowLegends, _showLegends, false);
			writer.WriteElement(_xml_element_SubLayerID, _subLayerID, false);
			writer.WriteElement(_xml_element_Visibility, _visibility, false);
			writer.WriteElement(_xml_element_ServiceLayerID, _serviceLayerID, false);
		}
		#endregion

		#region Private XML Serialization


		#endregion

		#region XML Element Names

		/// <summary>
		/// These strings serve both as XML element names and as the property-changed keys used by
		/// the setters, so renaming one changes the XML layout and the notification name together.
		/// </summary>
		private const string _xml_element_Description = "Description";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_MaxScale = "MaxScale";
		private const string _xml_element_MinScale = "MinScale";
		private const string _xml_element_Name = "Name";
		private const string _xml_element_ShowLegends = "ShowLegends";
		private const string _xml_element_SubLayerID = "SubLayerID";
		private const string _xml_element_Visibility = "Visibility";
		private const string _xml_element_ServiceLayerID = "ServiceLayerID";

		#endregion

		#endregion

		#region Json Serialization
		#region Internal JSON Serialization
		/// <summary>
		/// Serialize to a JObject
		/// </summary>
		/// <param name="jObject">the object to serialize to</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Strings are passed true, and each value type is passed a default equal to its field
			// initializer: false, 0, 0, true, true and -1.
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_description, _description, true);
			jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
			jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0d, settings);
			jObject.AddValueProperty(_json_property_minScale, _minScale, 0d, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_showLegends, _showLegends, true, settings);
			jObject.AddValueProperty(_json_property_subLayerID, _subLayerID, true);
			jObject.AddValueProperty(_json_property_visibility, _visibility, true, settings);
			jObject.AddValueProperty(_json_property_serviceLayerID, _serviceLayerID, -1, settings);
		}

		/// <summary>
		/// Deserialize from a JObject
		/// </summary>
		/// <param name="jObject">the object to deserialize from</param>
		/// <param name="settings">The serialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Reads use the camelCase JSON names defined below, not the XML element names, so the
			// two formats must be kept in step separately.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_expanded, ref _expanded);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_maxScale, ref _maxScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_minScale, ref _minScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_showLegends, ref _showLegends);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_subLayerID, ref _subLayerID);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_visibility, ref _visibility);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_serviceLayerID, ref _serviceLayerID);
		}
		
		#region private const JSON Serialization
		/// <summary>
		/// Each JSON name differs from its XML element name only in its lowercase first letter, for
		/// example "subLayerID" against "SubLayerID".
		/// </summary>
		private const string _json_property_description = "description";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_maxScale = "maxScale";
		private const string _json_property_minScale = "minScale";
		private const string _json_property_name = "name";
		private const string _json_property_showLegends = "showLegends";
		private const string _json_property_subLayerID = "subLayerID";
		private const string _json_property_visibility = "visibility";
		private const string _json_property_serviceLayerID = "serviceLayerID";
		#endregion
		#endregion
		#endregion

		#region Binary Serialization

		#region Internal Binary Serialization
		/// <summary>
		/// Deserialize from a BinaryReader
		/// </summary>
		/// <param name="reader">the object to deserialize from</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary layout is purely positional: the base data, then string, bool, double,
			// double, string, bool, string, bool and a 32-bit int. There are no names or markers,
			// so this order and these types must match Serialize exactly; reordering or retyping
			// one field on either side misreads every field after it.
			base.Deserialize(reader);

			_description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_expanded = BinaryUtil.ReadVariantBool(reader, true);
			_maxScale = reader.ReadDouble();
			_minScale = reader.ReadDouble();
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_showLegends = BinaryUtil.ReadVariantBool(reader, true);
			_subLayerID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_visibility = BinaryUtil.ReadVariantBool(reader, true);
			_serviceLayerID = reader.ReadInt32();
		}

		/// <summary>
		/// Serialize to a BinaryWriter
		/// </summary>
		/// <param name="writer">the object to serialize to</param>
		/// <param name="writeCLSID">Write the class GUID</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// No GUID is written here, because concrete subclasses write their own before calling
			// this method, as CIMSubLayer does. False is passed on to the base for the same
			// reason.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_expanded, writer);
			// BinaryWriter.Write(double) writes 8 bytes, which ReadDouble consumes in Deserialize.
			writer.Write(_maxScale);
			writer.Write(_minScale);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_showLegends, writer);
			BinaryUtil.WriteString(_subLayerID, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_visibility, writer);
			// BinaryWriter.Write(int) writes 4 bytes, which matches the ReadInt32 in Deserialize.
			// The -1 default is stored like any other value.
			writer.Write(_serviceLayerID);
		}
		#endregion
		#region Public Binary Serialization
		#endregion
		#endregion
	}
}
