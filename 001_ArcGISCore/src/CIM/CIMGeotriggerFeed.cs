/*
 * Defines five CIM objects, each able to save and restore its state as XML elements, as JSON
 * properties and as a binary stream. Every read and write override calls the base type first and
 * then handles only the fields its own class adds. In each binary form a class id GUID comes first
 * when writeCLSID is true, then the base data, then the class's fields in a fixed order that
 * Serialize and Deserialize must share. Public setters raise a change notification named after the
 * XML element. The readers assign the backing fields directly, so loading raises no notifications.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A CIM object representing a layer as a geotrigger feed.
	//CLSID: {eacb87de-d07f-400d-b996-96bb2448d4c8}
	/// </summary>
	public class CIMGeotriggerFeed : CIMObject
	{
		#region Read/Write
		/// <summary>
		/// Adds no XML elements of its own, so it returns true only when the base type consumed the
		/// element; any other name gets false, which reports it as not recognized by this class.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			
				return false;
		}

		/// <summary>
		/// Writes only the base elements, because this class keeps no extra state; anything added
		/// to this class must also be written here and read back in ReadXmlElement.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			
		}
		#endregion

		/// <summary>
		/// The JSON overrides only forward to the base, so a serialized feed carries base
		/// properties alone.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#region Json
		/// <summary>
		/// Creates a CIMGeotriggerFeed from a json string.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMGeotriggerFeed FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses through the shared generic helper, typed to this class, so the helper's
			// Deserialize dispatch reaches the override above.
			return JsonUtils.FromJson<CIMGeotriggerFeed>(json, settings);
		}
		
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		/// <summary>
		/// Delegates to ProJsonUtils.Clone and returns the result typed as this class, sparing
		/// callers a cast.
		/// </summary>
		public CIMGeotriggerFeed Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		
		/// <summary>
		/// Instantiate an CIMGeotriggerFeed
		/// </summary>
		public CIMGeotriggerFeed()
		{
		}

		#region Binary

		/// <summary>
		/// Written at the head of the binary form when writeCLSID is true, so changing it changes
		/// the first bytes of every serialized instance.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xeacb87de, 0xd07f, 0x400d, 0xb9, 0x96, 0x96, 0xbb, 0x24, 0x48, 0xd4, 0xc8);
		

		/// <summary>
		/// Reads nothing beyond the base data, which mirrors Serialize below; a field added to one
		/// side must be added to the other at the same position.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

		}

        /// <summary>
        /// The class id is written only when the caller asks, and base.Serialize gets false so that
        /// the base call is not asked to write an id of its own, which keeps one id per object.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

        }

		#endregion
	}

	/// <summary>
	/// A filter for geotrigger fences.
	/// </summary>
	//CLSID: {c0154b79-c6a7-4a16-8f5a-6a16a20c1fd9}
	public class CIMGeotriggerFenceFilter : CIMObject
	{


		#region Xml seriablization consts

		/// <summary>
		/// These XML names also serve as the property names in RaisePropertyChanged, so renaming
		/// one changes both the element name and the notification name.
		/// </summary>
		private const string _xml_element_WhereClause = @"WhereClause";
		private const string _xml_element_GeometryURI = @"GeometryURI";

		#endregion

		#region Json serialization consts

		/// <summary>
		/// JSON names are the camel-case forms of the XML element names; the two sets are kept
		/// apart and are not derived from each other.
		/// </summary>
		private const string _json_property_whereClause = @"whereClause";
		private const string _json_property_geometryURI = @"geometryURI";

		#endregion

		#region Members

		/// <summary>
		/// Both fields start as null and stay null unless a setter or one of the readers assigns
		/// them.
		/// </summary>
		private string _whereClause;
		private string _geometryURI;
		#endregion

		#region Public Properties
		public string WhereClause
		{
			get => _whereClause;
			set
			{
				// The notification is raised after the field is set and carries the XML element
				// name, not the JSON name.
				_whereClause = value;
				RaisePropertyChanged(_xml_element_WhereClause);
			}
		}

		public string GeometryURI
		{
			get => _geometryURI;
			set
			{
				_geometryURI = value;
				RaisePropertyChanged(_xml_element_GeometryURI);
			}
		}
			#endregion

			#region Read/Write
			/// <summary>
			/// The base type gets first claim on each element. Only when it declines are the two
			/// names compared, and a match reads the element's text into the field directly,
			/// without raising a change notification.
			/// </summary>
			protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_WhereClause)
			{
				_whereClause = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_GeometryURI)
			{
				_geometryURI = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Both elements are written in the same order as they are listed in ReadXmlElement,
			// after the base elements.
			writer.WriteElement(_xml_element_WhereClause, _whereClause);
			writer.WriteElement(_xml_element_GeometryURI, _geometryURI);
		}
		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Each string property is passed to AddValueProperty with true as its third argument.
			jObject.AddValueProperty(_json_property_whereClause, _whereClause, true);
			jObject.AddValueProperty(_json_property_geometryURI, _geometryURI, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each property is looked up by its JSON name and, through a ref, can set the backing
			// field directly with no change notification.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_whereClause, ref _whereClause);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_geometryURI, ref _geometryURI);
		}
		#region Json
		/// <summary>
		/// Creates a CIMGeotriggerFenceFilter from a json string.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMGeotriggerFenceFilter FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeotriggerFenceFilter>(json, settings);
		}
		
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		public CIMGeotriggerFenceFilter Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		/// <summary>
		/// Instantiate an CIMGeotriggerFenceFilter
		/// </summary>
		public CIMGeotriggerFenceFilter()
		{
		}

		#region Binary

		internal static Guid CLSID { get; } = new Guid(0xc0154b79, 0xc6a7, 0x4a16, 0x8f, 0x5a, 0x6a, 0x16, 0xa2, 0x0c, 0x1f, 0xd9);
		

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// Both strings use the character-count size type. The order, where clause and then
			// geometry URI, must match Serialize exactly, because the binary stream has no field
			// names to realign a mismatch.
			_whereClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_geometryURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            // After the optional id and the base data, the two strings follow with the same size
            // type that Deserialize expects.
            base.Serialize(writer, false);
			BinaryUtil.WriteString(_whereClause, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_geometryURI, writer, BinaryUtil.StringSizeType.CharacterCount);
        }

		#endregion
	}

	/// <summary>
	/// A base class for geotrigger fence parameters.
	//CLSID: {8db7ab8d-4da7-46c1-8675-7b5062d61813}
	/// </summary>
	public class CIMGeotriggerFenceParameters : CIMObject
	{
		#region Read/Write
		/// <summary>
		/// Like the feed class, it keeps no state of its own, so any element the base does not
		/// consume returns false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			
				return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			
		}
		#endregion

		/// <summary>
		/// JSON, XML and binary output all contain base data only; the overrides exist so the class
		/// has a complete set of serialization entry points.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
		}
		#region Json
		/// <summary>
		/// Creates a CIMGeotriggerFenceParameters from a json string.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMGeotriggerFenceParameters FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeotriggerFenceParameters>(json, settings);
		}
		
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		public CIMGeotriggerFenceParameters Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		
		/// <summary>
		/// Instantiate an CIMGeotriggerFenceParameters
		/// </summary>
		public CIMGeotriggerFenceParameters()
		{
		}

		#region Binary

		/// <summary>
		/// A separate class id from the feed's, although the two classes store identical data; the
		/// id alone tells the two apart in binary form.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x8db7ab8d, 0x4da7, 0x46c1, 0x86, 0x75, 0x7b, 0x50, 0x62, 0xd6, 0x18, 0x13);
		

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

		}

        /// <summary>
        /// Writes the optional id and then the base data; Deserialize above reads back only the
        /// base part, so the two stay symmetric.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

        }

		#endregion
	}

	/// <summary>
	/// The notification properties of a geotrigger.
	//CLSID: {dcb94f69-24b8-4cf0-962f-8c4a0bedaf6c}
	/// </summary>
	public class CIMGeotriggerNotificationProperties : CIMObject
	{


		#region Xml seriablization consts

		private const string _xml_element_ExpressionInfo = @"ExpressionInfo";
		private const string _xml_element_RequestedActions = @"RequestedActions";

		#endregion

		#region Json serialization consts

		private const string _json_property_expressionInfo = @"expressionInfo";
		private const string _json_property_requestedActions = @"requestedActions";

		#endregion

		#region Members

		/// <summary>
		/// A nested CIM object that is serialized through its own overrides, and an array of plain
		/// strings; both are null until set or read.
		/// </summary>
		private CIMExpressionInfo _expressionInfo;
		private string[] _requestedActions;
		#endregion

		#region Public Properties
		/// <summary>
		/// The setter stores the reference passed in, and the notification uses the XML element
		/// name.
		/// </summary>
		public CIMExpressionInfo ExpressionInfo
		{
			get => _expressionInfo;
			set
			{
				_expressionInfo = value;
				RaisePropertyChanged(_xml_element_ExpressionInfo);
			}
		}

		public string[] RequestedActions
		{
			get => _requestedActions;
			set
			{
				_requestedActions = value;
				RaisePropertyChanged(_xml_element_RequestedActions);
			}
		}
			#endregion

			#region Read/Write
			protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			// The expression info is read as a full CIM element, which lets it carry its own
			// nested content, while the requested actions arrive as a simple array of strings.
			if (reader.Name == _xml_element_ExpressionInfo)
			{
				_expressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}

			if (reader.Name == _xml_element_RequestedActions)
			{
				_requestedActions = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The nested object and the string array are written in the same order that
			// ReadXmlElement checks them.
			writer.WriteElement(_xml_element_ExpressionInfo, _expressionInfo);
			writer.WriteArrayElement(_xml_element_RequestedActions, _requestedActions);
		}
		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The nested object is handed the same settings, so any JSON options also apply to its
			// properties.
			jObject.AddCIMObjectProperty(_json_property_expressionInfo, _expressionInfo, settings);
			jObject.AddSimpleArrayProperty(_json_property_requestedActions, _requestedActions);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_expressionInfo, ref _expressionInfo, settings);
			// The array goes through the simple-array helper, which matches how Serialize added it
			// with AddSimpleArrayProperty.
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_requestedActions, ref _requestedActions);
		}
		#region Json
		/// <summary>
		/// Creates a CIMGeotriggerNotificationProperties from a json string.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMGeotriggerNotificationProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeotriggerNotificationProperties>(json, settings);
		}
		
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		public CIMGeotriggerNotificationProperties Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		/// <summary>
		/// Instantiate an CIMGeotriggerNotificationProperties
		/// </summary>
		public CIMGeotriggerNotificationProperties()
		{
		}

		#region Binary

		internal static Guid CLSID { get; } = new Guid(0xdcb94f69, 0x24b8, 0x4cf0, 0x96, 0x2f, 0x8c, 0x4a, 0x0b, 0xed, 0xaf, 0x6c);
		

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// Because of the as cast, the field becomes null whenever the object read from the
			// stream is not a CIMExpressionInfo, rather than an exception being thrown.
			_expressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
			// The string array follows the nested object; the order matches WriteCIMObject
			// followed by WriteSimpleArray in Serialize.
			_requestedActions = BinaryUtil.ReadStringArray(reader);
		}

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
			// The nested object is written through the generic CIM-object writer and the string
			// array through the simple-array writer, in the order Deserialize reads them.
			BinaryUtil.WriteCIMObject(_expressionInfo, writer);
			BinaryUtil.WriteSimpleArray(_requestedActions, writer);
        }

		#endregion
	}

	/// <summary>
	/// The CIM object for GroundToGridCorrection.
	//CLSID: {00e2c854-d626-4eb1-8207-f28b90910062}
	/// </summary>
	public class CIMGroundToGridCorrection : CIMObject
	{


		#region Xml seriablization consts

		private const string _xml_element_Enabled = @"Enabled";
		private const string _xml_element_UseDirection = @"UseDirection";
		private const string _xml_element_UseScale = @"UseScale";
		private const string _xml_element_Direction = @"Direction";
		private const string _xml_element_ScaleType = @"ScaleType";
		private const string _xml_element_ConstantScaleFactor = @"ConstantScaleFactor";

		#endregion

		#region Json serialization consts

		private const string _json_property_enabled = @"enabled";
		private const string _json_property_useDirection = @"useDirection";
		private const string _json_property_useScale = @"useScale";
		private const string _json_property_direction = @"direction";
		private const string _json_property_scaleType = @"scaleType";
		private const string _json_property_constantScaleFactor = @"constantScaleFactor";

		#endregion

		#region Members

		/// <summary>
		/// The initializers give a new instance Enabled false, UseDirection and UseScale true,
		/// Direction 0.0, the enum's default ScaleType and a ConstantScaleFactor of 1.0. Readers
		/// overwrite only the fields present in the input.
		/// </summary>
		private bool _enabled;
		private bool _useDirection = true;
		private bool _useScale = true;
		private double _direction;
		private GroundToGridScaleType _scaleType;
		private double _constantScaleFactor = 1.0;
		#endregion

		#region Public Properties
		/// <summary>
		/// Each setter assigns its field and raises a change notification named after the matching
		/// XML element; this pattern repeats for all six properties.
		/// </summary>
		public bool Enabled
		{
			get => _enabled;
			set
			{
				_enabled = value;
				RaisePropertyChanged(_xml_element_Enabled);
			}
		}

		public bool UseDirection
		{
			get => _useDirection;
			set
			{
				_useDirection = value;
				RaisePropertyChanged(_xml_element_UseDirection);
			}
		}

		public bool UseScale
		{
			get => _useScale;
			set
			{
				_useScale = value;
				RaisePropertyChanged(_xml_element_UseScale);
			}
		}

		public double Direction
		{
			get => _direction;
			set
			{
				_direction = value;
				RaisePropertyChanged(_xml_element_Direction);
			}
		}

		public GroundToGridScaleType ScaleType
		{
			get => _scaleType;
			set
			{
				_scaleType = value;
				RaisePropertyChanged(_xml_element_ScaleType);
			}
		}

		public double ConstantScaleFactor
		{
			get => _constantScaleFactor;
			set
			{
				_constantScaleFactor = value;
				RaisePropertyChanged(_xml_element_ConstantScaleFactor);
			}
		}
			#endregion

			#region Read/Write
			/// <summary>
			/// Six names are checked in turn after the base type declines, and each is read as a
			/// basic element of its field's type, so an element that appears twice leaves the last
			/// value read.
			/// </summary>
			protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_Enabled)
			{
				_enabled = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_UseDirection)
			{
				_useDirection = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_UseScale)
			{
				_useScale = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Direction)
			{
				_direction = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ScaleType)
			{
				// The scale type is read through the same generic basic-element path as the bool
				// and double fields, with the enum type as the type argument.
				_scaleType = reader.ReadBasicElement<GroundToGridScaleType>();
				return true;
			}

			if (reader.Name == _xml_element_ConstantScaleFactor)
			{
				_constantScaleFactor = reader.ReadBasicElement<double>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Six elements are written in a fixed order after the base elements, from Enabled
			// through ConstantScaleFactor.
			writer.WriteElement(_xml_element_Enabled, _enabled);
			writer.WriteElement(_xml_element_UseDirection, _useDirection);
			writer.WriteElement(_xml_element_UseScale, _useScale);
			writer.WriteElement(_xml_element_Direction, _direction);
			writer.WriteElement(_xml_element_ScaleType, _scaleType);
			writer.WriteElement(_xml_element_ConstantScaleFactor, _constantScaleFactor);
		}
		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The fourth argument of each AddValueProperty call equals that field's initializer:
			// false for enabled, true for the two use flags, 0.0 for direction and 1.0 for the
			// scale factor. It should be kept in step with the initializer if a default changes.
			jObject.AddValueProperty(_json_property_enabled, _enabled, false, settings);
			jObject.AddValueProperty(_json_property_useDirection, _useDirection, true, settings);
			jObject.AddValueProperty(_json_property_useScale, _useScale, true, settings);
			jObject.AddValueProperty(_json_property_direction, _direction, 0.0, settings);
			// The scale type is set directly as the enum's name string, with no default argument,
			// so the property is present in every output; TrySetEnumMember reads it back.
			jObject[_json_property_scaleType] = _scaleType.ToString();
			jObject.AddValueProperty(_json_property_constantScaleFactor, _constantScaleFactor, 1.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_enabled, ref _enabled);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useDirection, ref _useDirection);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useScale, ref _useScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_direction, ref _direction);
			// The enum goes through TrySetEnumMember rather than TrySetSimpleMember, which matches
			// the name string written by Serialize.
			JsonUtils.TrySetEnumMember(jObject, _json_property_scaleType, ref _scaleType);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_constantScaleFactor, ref _constantScaleFactor);
		}
		#region Json
		/// <summary>
		/// Creates a CIMGroundToGridCorrection from a json string.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMGroundToGridCorrection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGroundToGridCorrection>(json, settings);
		}
		
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		public CIMGroundToGridCorrection Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		/// <summary>
		/// Instantiate an CIMGroundToGridCorrection
		/// </summary>
		public CIMGroundToGridCorrection()
		{
		}

		#region Binary

		internal static Guid CLSID { get; } = new Guid(0x00e2c854, 0xd626, 0x4eb1, 0x82, 0x07, 0xf2, 0x8b, 0x90, 0x91, 0x00, 0x62);
		

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// Byte order after the base data: three variant bools, an 8-byte double, a 4-byte int
			// holding the enum and another 8-byte double. This must stay identical to Serialize.
			_enabled = BinaryUtil.ReadVariantBool(reader, true);
			_useDirection = BinaryUtil.ReadVariantBool(reader, true);
			_useScale = BinaryUtil.ReadVariantBool(reader, true);
			_direction = reader.ReadDouble();
			// The int is cast straight back to the enum, so an integer with no named member still
			// becomes a ScaleType value without an error. For example, an enum whose integer is 2
			// is written as the int 2 and cast back to the same member.
			_scaleType = (GroundToGridScaleType)reader.ReadInt32();
			_constantScaleFactor = reader.ReadDouble();
		}

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_enabled, writer);
			BinaryUtil.WriteVariantBool(_useDirection, writer);
			BinaryUtil.WriteVariantBool(_useScale, writer);
			writer.Write(_direction);
			// Convert.ToInt32 turns the enum into its underlying integer so that it fills exactly
			// the 4 bytes ReadInt32 consumes in Deserialize.
			writer.Write(Convert.ToInt32(_scaleType));
			// The constant scale factor is written last, even when UseScale is false, so the
			// binary layout never depends on the flags.
			writer.Write(_constantScaleFactor);
        }

		#endregion
	}

	/// <summary>
	/// The CIM object for IPSAppleIPSConfiguration.
	//CLSID: {c09e66c7-2df1-4d9a-9202-0aa59c6e740c}
	/// </summary>
	public class CIMIPSAppleIPSConfiguration : CIMObject
	{


		#region Xml seriablization consts

		private const string _xml_element_Enabled = @"Enabled";

		#endregion

		#region Json serialization consts

		private const string _json_property_enabled = @"enabled";

		#endregion

		#region Members

		/// <summary>
		/// Unlike the ground-to-grid Enabled flag, this one starts as true.
		/// </summary>
		private bool _enabled = true;
		#endregion

		#region Public Properties
		public bool Enabled
		{
			get => _enabled;
			set
			{
				_enabled = value;
				RaisePropertyChanged(_xml_element_Enabled);
			}
		}
			#endregion

			#region Read/Write
			/// <summary>
			/// Enabled is the only element this class adds; every other name is left to the base
			/// type or reported as not recognized.
			/// </summary>
			protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_Enabled)
			{
				_enabled = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Enabled, _enabled);
		}
		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The true passed here matches the field initializer, just as false does for the
			// ground-to-grid Enabled property.
			jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_enabled, ref _enabled);
		}
		#region Json
		/// <summary>
		/// Creates a CIMIPSAppleIPSConfiguration from a json string.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMIPSAppleIPSConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMIPSAppleIPSConfiguration>(json, settings);
		}
		
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		public CIMIPSAppleIPSConfiguration Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		/// <summary>
		/// Instantiate an CIMIPSAppleIPSConfiguration
		/// </summary>
		public CIMIPSAppleIPSConfiguration()
		{
		}

		#region Binary

		internal static Guid CLSID { get; } = new Guid(0xc09e66c7, 0x2df1, 0x4d9a, 0x92, 0x02, 0x0a, 0xa5, 0x9c, 0x6e, 0x74, 0x0c);
		

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			// The single field is read as a variant bool, which pairs with the WriteVariantBool
			// call in Serialize.
			_enabled = BinaryUtil.ReadVariantBool(reader, true);
		}

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);
			// The one flag follows the optional id and the base data; its read in Deserialize sits
			// at the same position.
			BinaryUtil.WriteVariantBool(_enabled, writer);
        }

		#endregion
	}

}
