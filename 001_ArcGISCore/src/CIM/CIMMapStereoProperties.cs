using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Holds a map's stereo viewing settings and reads and writes them as XML, JSON and binary.
	/// Every member appears in all three formats, so a member added here needs matching lines in
	/// each reader and writer.
	/// </summary>
	public class CIMMapStereoProperties : CIMObject
	{
		/// <summary>Element name for CIM member LeftImage.</summary>
		private const string _xml_element_LeftImage = "LeftImage";
		/// <summary>Element name for CIM member RightImage.</summary>
		private const string _xml_element_RightImage = "RightImage";
		/// <summary>Element name for CIM member SourceType.</summary>
		private const string _xml_element_SourceType = "SourceType";
		/// <summary>Element name for CIM member StereoModelCollection.</summary>
		private const string _xml_element_StereoModelCollection = "StereoModelCollection";
		/// <summary>Element name for CIM member LeftImageID.</summary>
		private const string _xml_element_LeftImageID = "LeftImageID";
		/// <summary>Element name for CIM member RightImageID.</summary>
		private const string _xml_element_RightImageID = "RightImageID";
		/// <summary>Element name for CIM member LeftImageColorizer.</summary>
		private const string _xml_element_LeftImageColorizer = "LeftImageColorizer";
		/// <summary>Element name for CIM member RightImageColorizer.</summary>
		private const string _xml_element_RightImageColorizer = "RightImageColorizer";
		/// <summary>Element name for CIM member AdjustColorizersInSync.</summary>
		private const string _xml_element_AdjustColorizersInSync = "AdjustColorizersInSync";
		/// <summary>Element name for CIM member IsInverted.</summary>
		private const string _xml_element_IsInverted = "IsInverted";
		/// <summary>Element name for CIM member StereoModelDisplayMode.</summary>
		private const string _xml_element_StereoModelDisplayMode = "StereoModelDisplayMode";
		/// <summary>Element name for CIM member Orientation.</summary>
		private const string _xml_element_Orientation = "Orientation";
		/// <summary>Element name for CIM member TerrainFollowingDEM.</summary>
		private const string _xml_element_TerrainFollowingDEM = "TerrainFollowingDEM";
		/// <summary>Element name for CIM member IsStereoCursorFixed.</summary>
		private const string _xml_element_IsStereoCursorFixed = "IsStereoCursorFixed";
		/// <summary>JSON property name for CIM member LeftImage.</summary>
		private const string _json_property_leftImage = "leftImage";
		/// <summary>JSON property name for CIM member RightImage.</summary>
		private const string _json_property_rightImage = "rightImage";
		/// <summary>JSON property name for CIM member SourceType.</summary>
		private const string _json_property_sourceType = "sourceType";
		/// <summary>JSON property name for CIM member StereoModelCollection.</summary>
		private const string _json_property_stereoModelCollection = "stereoModelCollection";
		/// <summary>JSON property name for CIM member LeftImageID.</summary>
		private const string _json_property_leftImageID = "leftImageID";
		/// <summary>JSON property name for CIM member RightImageID.</summary>
		private const string _json_property_rightImageID = "rightImageID";
		/// <summary>JSON property name for CIM member LeftImageColorizer.</summary>
		private const string _json_property_leftImageColorizer = "leftImageColorizer";
		/// <summary>JSON property name for CIM member RightImageColorizer.</summary>
		private const string _json_property_rightImageColorizer = "rightImageColorizer";
		/// <summary>JSON property name for CIM member AdjustColorizersInSync.</summary>
		private const string _json_property_adjustColorizersInSync = "adjustColorizersInSync";
		/// <summary>JSON property name for CIM member IsInverted.</summary>
		private const string _json_property_isInverted = "isInverted";
		/// <summary>JSON property name for CIM member StereoModelDisplayMode.</summary>
		private const string _json_property_stereoModelDisplayMode = "stereoModelDisplayMode";
		/// <summary>JSON property name for CIM member Orientation.</summary>
		private const string _json_property_orientation = "orientation";
		/// <summary>JSON property name for CIM member TerrainFollowingDEM.</summary>
		private const string _json_property_terrainFollowingDEM = "terrainFollowingDEM";
		/// <summary>JSON property name for CIM member IsStereoCursorFixed.</summary>
		private const string _json_property_isStereoCursorFixed = "isStereoCursorFixed";


		/// <summary>Field value for member LeftImage.</summary>
		private CIMDataConnection _leftImage;
		/// <summary>Field value for member RightImage.</summary>
		private CIMDataConnection _rightImage;
		/// <summary>Field value for member SourceType.</summary>
		private StereoSourceType _sourceType;
		/// <summary>Field value for member StereoModelCollection.</summary>
		private CIMDataConnection _stereoModelCollection;
		/// <summary>Field value for member LeftImageID.</summary>
		private long _leftImageID = -1L;
		/// <summary>Field value for member RightImageID.</summary>
		private long _rightImageID = -1L;
		/// <summary>Field value for member LeftImageColorizer.</summary>
		private CIMRasterColorizer _leftImageColorizer;
		/// <summary>Field value for member RightImageColorizer.</summary>
		private CIMRasterColorizer _rightImageColorizer;
		/// <summary>Field value for member AdjustColorizersInSync.</summary>
		private bool _adjustColorizersInSync;
		/// <summary>Field value for member IsInverted.</summary>
		private bool _isInverted;
		/// <summary>Field value for member StereoModelDisplayMode.</summary>
		private StereoModelDisplayMode _stereoModelDisplayMode;
		/// <summary>Field value for member Orientation.</summary>
		private StereoOrientation _orientation;
		/// <summary>Field value for member TerrainFollowingDEM.</summary>
		private CIMDataConnection _terrainFollowingDEM;
		/// <summary>Field value for member IsStereoCursorFixed.</summary>
		private bool _isStereoCursorFixed;

		/// <summary>Public getter and setter for member LeftImage.</summary>
		public CIMDataConnection LeftImage
		{
			get { return _leftImage; }
			// The XML element constant also serves as the change-notification name. Renaming the
			// constant changes both the XML element and the name listeners receive.
			set { _leftImage = value; RaisePropertyChanged(_xml_element_LeftImage); }

		}

		/// <summary>Public getter and setter for member RightImage.</summary>
		public CIMDataConnection RightImage
		{
			get { return _rightImage; }
			set { _rightImage = value; RaisePropertyChanged(_xml_element_RightImage); }

		}

		/// <summary>Public getter and setter for member SourceType.</summary>
		public StereoSourceType SourceType
		{
			get { return _sourceType; }
			set { _sourceType = value; RaisePropertyChanged(_xml_element_SourceType); }

		}

		/// <summary>Public getter and setter for member StereoModelCollection.</summary>
		public CIMDataConnection StereoModelCollection
		{
			get { return _stereoModelCollection; }
			set { _stereoModelCollection = value; RaisePropertyChanged(_xml_element_StereoModelCollection); }

		}

		/// <summary>Public getter and setter for member LeftImageID.</summary>
		public long LeftImageID
		{
			get { return _leftImageID; }
			set { _leftImageID = value; RaisePropertyChanged(_xml_element_LeftImageID); }

		}

		/// <summary>Public getter and setter for member RightImageID.</summary>
		public long RightImageID
		{
			get { return _rightImageID; }
			set { _rightImageID = value; RaisePropertyChanged(_xml_element_RightImageID); }

		}

		/// <summary>Public getter and setter for member LeftImageColorizer.</summary>
		public CIMRasterColorizer LeftImageColorizer
		{
			get { return _leftImageColorizer; }
			set { _leftImageColorizer = value; RaisePropertyChanged(_xml_element_LeftImageColorizer); }

		}

		/// <summary>Public getter and setter for member RightImageColorizer.</summary>
		public CIMRasterColorizer RightImageColorizer
		{
			get { return _rightImageColorizer; }
			set { _rightImageColorizer = value; RaisePropertyChanged(_xml_element_RightImageColorizer); }

		}

		/// <summary>Public getter and setter for member AdjustColorizersInSync.</summary>
		public bool AdjustColorizersInSync
		{
			get { return _adjustColorizersInSync; }
			set { _adjustColorizersInSync = value; RaisePropertyChanged(_xml_element_AdjustColorizersInSync); }

		}

		/// <summary>Public getter and setter for member IsInverted.</summary>
		public bool IsInverted
		{
			get { return _isInverted; }
			set { _isInverted = value; RaisePropertyChanged(_xml_element_IsInverted); }

		}

		/// <summary>Public getter and setter for member StereoModelDisplayMode.</summary>
		public StereoModelDisplayMode StereoModelDisplayMode
		{
			get { return _stereoModelDisplayMode; }
			set { _stereoModelDisplayMode = value; RaisePropertyChanged(_xml_element_StereoModelDisplayMode); }

		}

		/// <summary>Public getter and setter for member Orientation.</summary>
		public StereoOrientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; RaisePropertyChanged(_xml_element_Orientation); }

		}

		/// <summary>Public getter and setter for member TerrainFollowingDEM.</summary>
		public CIMDataConnection TerrainFollowingDEM
		{
			get { return _terrainFollowingDEM; }
			set { _terrainFollowingDEM = value; RaisePropertyChanged(_xml_element_TerrainFollowingDEM); }

		}

		/// <summary>Public getter and setter for member IsStereoCursorFixed.</summary>
		[System.Obsolete("IsStereoCursorFixed is deprecated at 3.7. This property is obsolete.")]
		public bool IsStereoCursorFixed
		{
			get { return _isStereoCursorFixed; }
			set { _isStereoCursorFixed = value; RaisePropertyChanged(_xml_element_IsStereoCursorFixed); }
		}

		/// <summary>Import an XML element. Returns false if the element name is not handled in this class.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the element first. A name it handles never reaches the checks
			// below, so a member here must not reuse a base element name.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_LeftImage)
			{
				// Readers assign the fields directly, not through the properties, so loading
				// raises no property-change notifications.
				_leftImage = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_RightImage)
			{
				_rightImage = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_SourceType)
			{
				_sourceType = reader.ReadBasicElement<StereoSourceType>();
				return true;
			}
			if (reader.Name == _xml_element_StereoModelCollection)
			{
				_stereoModelCollection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_LeftImageID)
			{
				_leftImageID = reader.ReadBasicElement<long>();
				return true;
			}
			if (reader.Name == _xml_element_RightImageID)
			{
				_rightImageID = reader.ReadBasicElement<long>();
				return true;
			}
			if (reader.Name == _xml_element_LeftImageColorizer)
			{
				_leftImageColorizer = reader.ReadCIMElement<CIMRasterColorizer>();
				return true;
			}
			if (reader.Name == _xml_element_RightImageColorizer)
			{
				_rightImageColorizer = reader.ReadCIMElement<CIMRasterColorizer>();
				return true;
			}
			if (reader.Name == _xml_element_AdjustColorizersInSync)
			{
				_adjustColorizersInSync = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_IsInverted)
			{
				_isInverted = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_StereoModelDisplayMode)
			{
				_stereoModelDisplayMode = reader.ReadBasicElement<StereoModelDisplayMode>();
				return true;
			}
			if (reader.Name == _xml_element_Orientation)
			{
				_orientation = reader.ReadBasicElement<StereoOrientation>();
				return true;
			}
			if (reader.Name == _xml_element_TerrainFollowingDEM)
			{
				_terrainFollowingDEM = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_IsStereoCursorFixed)
			{
				_isStereoCursorFixed = reader.ReadBasicElement<bool>();
				return true;
			}
			// Returning false tells the caller this class does not handle the element.
			return false;
		}

		/// <summary>Export inner XML elements. (Without the outer start and end element.)</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base elements are written before these. Each element is matched by name on
			// reading, so ReadXmlElement accepts them in any order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_LeftImage, _leftImage, false);
			writer.WriteElement(_xml_element_RightImage, _rightImage, false);
			writer.WriteElement(_xml_element_SourceType, _sourceType, false);
			writer.WriteElement(_xml_element_StereoModelCollection, _stereoModelCollection, false);
			writer.WriteElement(_xml_element_LeftImageID, _leftImageID, false);
			writer.WriteElement(_xml_element_RightImageID, _rightImageID, false);
			writer.WriteElement(_xml_element_LeftImageColorizer, _leftImageColorizer, false);
			writer.WriteElement(_xml_element_RightImageColorizer, _rightImageColorizer, false);
			writer.WriteElement(_xml_element_AdjustColorizersInSync, _adjustColorizersInSync, false);
			writer.WriteElement(_xml_element_IsInverted, _isInverted, false);
			writer.WriteElement(_xml_element_StereoModelDisplayMode, _stereoModelDisplayMode, false);
			writer.WriteElement(_xml_element_Orientation, _orientation, false);
			writer.WriteElement(_xml_element_TerrainFollowingDEM, _terrainFollowingDEM, false);
			// The obsolete flag is still written so XML round trips keep it.
			writer.WriteElement(_xml_element_IsStereoCursorFixed, _isStereoCursorFixed, false);
		}

		/// <summary>Serializes the current object into the <see cref="JSONObject"/>.</summary>
		/// <param name="jObject">The <see cref="JSONObject"/> to serialize.</param>
		/// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_leftImage, _leftImage, settings);
			jObject.AddCIMObjectProperty(_json_property_rightImage, _rightImage, settings);
			// Enums go to JSON by name, unlike the binary Int32. Renaming an enum member breaks
			// JSON already written, and renumbering one breaks binary already written. A value
			// with no name is written as its digits.
			jObject[_json_property_sourceType] = _sourceType.ToString();
			jObject.AddCIMObjectProperty(_json_property_stereoModelCollection, _stereoModelCollection, settings);
			// The long becomes a double, which is exact only up to 2^53. For example,
			// 9007199254740993 is written as 9007199254740992. The -1.0 here matches the field's
			// -1L initial value, and the two must stay the same.
			jObject.AddValueProperty(_json_property_leftImageID, (double)_leftImageID, -1.0, settings);
			jObject.AddValueProperty(_json_property_rightImageID, (double)_rightImageID, -1.0, settings);
			jObject.AddCIMObjectProperty(_json_property_leftImageColorizer, _leftImageColorizer, settings);
			jObject.AddCIMObjectProperty(_json_property_rightImageColorizer, _rightImageColorizer, settings);
			jObject.AddValueProperty(_json_property_adjustColorizersInSync, _adjustColorizersInSync, false, settings);
			jObject.AddValueProperty(_json_property_isInverted, _isInverted, false, settings);
			jObject[_json_property_stereoModelDisplayMode] = _stereoModelDisplayMode.ToString();
			jObject[_json_property_orientation] = _orientation.ToString();
			jObject.AddCIMObjectProperty(_json_property_terrainFollowingDEM, _terrainFollowingDEM, settings);
			// The obsolete flag is still written so it survives a round trip through JSON.
			jObject.AddValueProperty(_json_property_isStereoCursorFixed, _isStereoCursorFixed, false, settings);
}

		/// <summary>Deserializes the current object with the JSON code in <see cref="JSONObject"/>.</summary>
		/// <param name="jObject">The <see cref="JSONObject"/> to deserialize.</param>
		/// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// The base members are read first, then these members by property name, so the order
			// of the lines below does not matter for reading.
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_leftImage, ref _leftImage, settings);
			jObject.TrySetCIMObjectMember(_json_property_rightImage, ref _rightImage, settings);
			jObject.TrySetEnumMember(_json_property_sourceType, ref _sourceType);
			jObject.TrySetCIMObjectMember(_json_property_stereoModelCollection, ref _stereoModelCollection, settings);
			jObject.TrySetSimpleMember(_json_property_leftImageID, ref _leftImageID);
			jObject.TrySetSimpleMember(_json_property_rightImageID, ref _rightImageID);
			jObject.TrySetCIMObjectMember(_json_property_leftImageColorizer, ref _leftImageColorizer, settings);
			jObject.TrySetCIMObjectMember(_json_property_rightImageColorizer, ref _rightImageColorizer, settings);
			jObject.TrySetSimpleMember(_json_property_adjustColorizersInSync, ref _adjustColorizersInSync);
			jObject.TrySetSimpleMember(_json_property_isInverted, ref _isInverted);
			jObject.TrySetEnumMember(_json_property_stereoModelDisplayMode, ref _stereoModelDisplayMode);
			jObject.TrySetEnumMember(_json_property_orientation, ref _orientation);
			jObject.TrySetCIMObjectMember(_json_property_terrainFollowingDEM, ref _terrainFollowingDEM, settings);
			jObject.TrySetSimpleMember(_json_property_isStereoCursorFixed, ref _isStereoCursorFixed);
}

		/// <summary>Create a CIMMapStereoProperties object from a json string.</summary>
		/// <param name="json">The json text.</param>
			/// <param name="settings">The <see cref="JsonDeserializationSettings"/> to use during the deserialization.
			/// If null, a new <see cref="JsonDeserializationSettings"/> will be created with the <see cref="SerializationVersion"/>
			/// set to <see cref="JsonSerializationVersion.V1"/> and the <see cref="GeoprocessingSettings"/> initialized.
			/// </param>
		/// <returns>The deserialized object.</returns>
		public static CIMMapStereoProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// A null settings argument is handled as the parameter documentation describes, so
			// callers can leave it out.
			return JsonUtils.FromJson<CIMMapStereoProperties>(json, settings);
		}

		/// <summary>Serializes the current object to the equivalent JSON representation.</summary>
		/// <param name="settings">The <see cref="JsonSerializationSettings"/> to use during the serialization.
		/// If null, a new <see cref="JsonSerializationSettings"/> will be created with the <see cref="SerializationVersion"/>
		/// set to <see cref="JsonSerializationVersion.V2"/> and the <see cref="ReferenceResolver"/> initialized.
		/// </param>
		/// <returns>The return value is a string in JSON format.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// The copy is made through ProJsonUtils rather than by copying fields here. A member left
		/// out of the serialization code would not be carried over.
		/// </summary>
		public CIMMapStereoProperties Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>CLSID for this CIM class.</summary>
		internal static System.Guid CLSID { get; } = new System.Guid(918801527U, 63792, 18181, 161, 1, 64, 163, 172, 147, 79, 251);

		/// <summary>Deserialize the binary stream.</summary>
		/// <param name="reader">The <see cref="BinaryReader"/> object with the stream content.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary layout has no names or lengths, only position. These reads must follow
			// the same order and types as Serialize(BinaryWriter), base part first. Moving,
			// inserting or dropping one shifts every later value and breaks streams already
			// written.
			base.Deserialize(reader);
			// An "as" cast gives null instead of throwing when the stored object is of another CIM
			// type, so a mismatched entry leaves this member empty.
			_leftImage = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			_rightImage = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			// The Int32 is cast with no range check, so a number with no named StereoSourceType
			// member is kept as it is.
			_sourceType = (StereoSourceType)reader.ReadInt32();
			_stereoModelCollection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			_leftImageID = reader.ReadInt64();
			_rightImageID = reader.ReadInt64();
			_leftImageColorizer = BinaryUtil.ReadCIMObject(reader) as CIMRasterColorizer;
			_rightImageColorizer = BinaryUtil.ReadCIMObject(reader) as CIMRasterColorizer;
			_adjustColorizersInSync = BinaryUtil.ReadVariantBool(reader);
			_isInverted = BinaryUtil.ReadVariantBool(reader);
			_stereoModelDisplayMode = (StereoModelDisplayMode)reader.ReadInt32();
			_orientation = (StereoOrientation)reader.ReadInt32();
			_terrainFollowingDEM = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
			// The obsolete flag is still read so the fields before and after it keep their
			// positions. Removing it would shift the rest of the stream.
			_isStereoCursorFixed = BinaryUtil.ReadVariantBool(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID goes first only once, for the outermost object. The base is called with
			// false so the object is not tagged twice.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_leftImage, writer);
			BinaryUtil.WriteCIMObject(_rightImage, writer);
			// Enums are stored as their Int32 values, so renumbering a member of these enums
			// changes what older streams load as.
			writer.Write(Convert.ToInt32(_sourceType));
			BinaryUtil.WriteCIMObject(_stereoModelCollection, writer);
			writer.Write(_leftImageID);
			writer.Write(_rightImageID);
			BinaryUtil.WriteCIMObject(_leftImageColorizer, writer);
			BinaryUtil.WriteCIMObject(_rightImageColorizer, writer);
			BinaryUtil.WriteVariantBool(_adjustColorizersInSync, writer);
			BinaryUtil.WriteVariantBool(_isInverted, writer);
			writer.Write(Convert.ToInt32(_stereoModelDisplayMode));
			writer.Write(Convert.ToInt32(_orientation));
			BinaryUtil.WriteCIMObject(_terrainFollowingDEM, writer);
			// The obsolete flag keeps its slot here to match the read in
			// Deserialize(BinaryReader).
			BinaryUtil.WriteVariantBool(_isStereoCursorFixed, writer);
		}
	}
}
