/*
 * Holds seventeen grid labelling values for a CIM object: twelve strings for grid square and grid
 * zone corners (plus "Dual" square variants) and five integers for separators and zone
 * latitude/longitude. The same values travel through three formats: named XML elements, camelCase
 * JSON properties and a positional binary stream. In every format the base class is handled first,
 * then the members in one fixed sequence. Setters raise a property-changed notification, but every
 * read path assigns the backing fields directly and raises none. The binary pair has no names to
 * fall back on, so its read and write order must match exactly.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

#nullable enable

namespace ArcGIS.Core.CIM
{
	public  class CIMMeterReferenceProperties : CIMObject
	{
		#region Private Members

		/// <summary>
		/// XML element names in PascalCase. They are also the names passed to RaisePropertyChanged,
		/// so renaming one changes both the XML tag and the notification listeners receive.
		/// </summary>
		private const string _xml_element_GridSquareUpperLeft = "GridSquareUpperLeft";
		private const string _xml_element_GridSquareUpperRight = "GridSquareUpperRight";
		private const string _xml_element_GridSquareLowerLeft = "GridSquareLowerLeft";
		private const string _xml_element_GridSquareLowerRight = "GridSquareLowerRight";
		private const string _xml_element_GridSquareUpperLeftDual = "GridSquareUpperLeftDual";
		private const string _xml_element_GridSquareUpperRightDual = "GridSquareUpperRightDual";
		private const string _xml_element_GridSquareLowerLeftDual = "GridSquareLowerLeftDual";
		private const string _xml_element_GridSquareLowerRightDual = "GridSquareLowerRightDual";
		private const string _xml_element_GridSquareVerticalSeparator = "GridSquareVerticalSeparator";
		private const string _xml_element_GridSquareHorizontalSeparator = "GridSquareHorizontalSeparator";
		private const string _xml_element_GridSquareHorizontalSeparatorDual = "GridSquareHorizontalSeparatorDual";
		private const string _xml_element_GridZoneUpperLeft = "GridZoneUpperLeft";
		private const string _xml_element_GridZoneUpperRight = "GridZoneUpperRight";
		private const string _xml_element_GridZoneLowerLeft = "GridZoneLowerLeft";
		private const string _xml_element_GridZoneLowerRight = "GridZoneLowerRight";
		private const string _xml_element_GridZoneLatitude = "GridZoneLatitude";
		private const string _xml_element_GridZoneLongitude = "GridZoneLongitude";
		
		/// <summary>
		/// JSON property names are the camelCase forms of the XML element names. The two sets are
		/// kept apart, so a new member needs a constant in each.
		/// </summary>
		private const string _json_property_gridSquareUpperLeft = "gridSquareUpperLeft";
		private const string _json_property_gridSquareUpperRight = "gridSquareUpperRight";
		private const string _json_property_gridSquareLowerLeft = "gridSquareLowerLeft";
		private const string _json_property_gridSquareLowerRight = "gridSquareLowerRight";
		private const string _json_property_gridSquareUpperLeftDual = "gridSquareUpperLeftDual";
		private const string _json_property_gridSquareUpperRightDual = "gridSquareUpperRightDual";
		private const string _json_property_gridSquareLowerLeftDual = "gridSquareLowerLeftDual";
		private const string _json_property_gridSquareLowerRightDual = "gridSquareLowerRightDual";
		private const string _json_property_gridSquareVerticalSeparator = "gridSquareVerticalSeparator";
		private const string _json_property_gridSquareHorizontalSeparator = "gridSquareHorizontalSeparator";
		private const string _json_property_gridSquareHorizontalSeparatorDual = "gridSquareHorizontalSeparatorDual";
		private const string _json_property_gridZoneUpperLeft = "gridZoneUpperLeft";
		private const string _json_property_gridZoneUpperRight = "gridZoneUpperRight";
		private const string _json_property_gridZoneLowerLeft = "gridZoneLowerLeft";
		private const string _json_property_gridZoneLowerRight = "gridZoneLowerRight";
		private const string _json_property_gridZoneLatitude = "gridZoneLatitude";
		private const string _json_property_gridZoneLongitude = "gridZoneLongitude";
		
		/// <summary>
		/// Backing fields shared by the setters and all six serialization methods. After the
		/// parameterless constructor the strings are null and the integers are 0 until a setter or
		/// a read path fills them.
		/// </summary>
		private string _gridSquareUpperLeft;
		private string _gridSquareUpperRight;
		private string _gridSquareLowerLeft;
		private string _gridSquareLowerRight;
		private string _gridSquareUpperLeftDual;
		private string _gridSquareUpperRightDual;
		private string _gridSquareLowerLeftDual;
		private string _gridSquareLowerRightDual;
		/// <summary>
		/// Of the seventeen fields, only these three and the zone latitude and longitude are
		/// integers. Each is written as a 4-byte Int32 in the binary form and handled with a 0
		/// argument in JSON.
		/// </summary>
		private int _gridSquareVerticalSeparator;
		private int _gridSquareHorizontalSeparator;
		private int _gridSquareHorizontalSeparatorDual;
		private string _gridZoneUpperLeft;
		private string _gridZoneUpperRight;
		private string _gridZoneLowerLeft;
		private string _gridZoneLowerRight;
		private int _gridZoneLatitude;
		private int _gridZoneLongitude;

		#endregion

		#region Public Properties

		/// <summary>
		/// Every setter stores the value and then raises a change notification with the matching
		/// XML element name. There is no equality check, so assigning the current value still
		/// raises the event.
		/// </summary>
		public string GridSquareUpperLeft
		{
			get { return _gridSquareUpperLeft; }
			set
			{
				_gridSquareUpperLeft = value;
				RaisePropertyChanged(_xml_element_GridSquareUpperLeft);
			}
		}

		public string GridSquareUpperRight
		{
			get { return _gridSquareUpperRight; }
			set
			{
				_gridSquareUpperRight = value;
				RaisePropertyChanged(_xml_element_GridSquareUpperRight);
			}
		}

		public string GridSquareLowerLeft
		{
			get { return _gridSquareLowerLeft; }
			set
			{
				_gridSquareLowerLeft = value;
				RaisePropertyChanged(_xml_element_GridSquareLowerLeft);
			}
		}

		public string GridSquareLowerRight
		{
			get { return _gridSquareLowerRight; }
			set
			{
				_gridSquareLowerRight = value;
				RaisePropertyChanged(_xml_element_GridSquareLowerRight);
			}
		}

		public string GridSquareUpperLeftDual
		{
			get { return _gridSquareUpperLeftDual; }
			set
			{
				_gridSquareUpperLeftDual = value;
				RaisePropertyChanged(_xml_element_GridSquareUpperLeftDual);
			}
		}

		public string GridSquareUpperRightDual
		{
			get { return _gridSquareUpperRightDual; }
			set
			{
				_gridSquareUpperRightDual = value;
				RaisePropertyChanged(_xml_element_GridSquareUpperRightDual);
			}
		}

		public string GridSquareLowerLeftDual
		{
			get { return _gridSquareLowerLeftDual; }
			set
			{
				_gridSquareLowerLeftDual = value;
				RaisePropertyChanged(_xml_element_GridSquareLowerLeftDual);
			}
		}

		public string GridSquareLowerRightDual
		{
			get { return _gridSquareLowerRightDual; }
			set
			{
				_gridSquareLowerRightDual = value;
				RaisePropertyChanged(_xml_element_GridSquareLowerRightDual);
			}
		}

		/// <summary>
		/// Integer properties follow the same pattern with no range check, so negative or zero
		/// values are stored and serialized as given.
		/// </summary>
		public int GridSquareVerticalSeparator
		{
			get { return _gridSquareVerticalSeparator; }
			set
			{
				_gridSquareVerticalSeparator = value;
				RaisePropertyChanged(_xml_element_GridSquareVerticalSeparator);
			}
		}

		public int GridSquareHorizontalSeparator
		{
			get { return _gridSquareHorizontalSeparator; }
			set
			{
				_gridSquareHorizontalSeparator = value;
				RaisePropertyChanged(_xml_element_GridSquareHorizontalSeparator);
			}
		}

		public int GridSquareHorizontalSeparatorDual
		{
			get { return _gridSquareHorizontalSeparatorDual; }
			set
			{
				_gridSquareHorizontalSeparatorDual = value;
				RaisePropertyChanged(_xml_element_GridSquareHorizontalSeparatorDual);
			}
		}

		public string GridZoneUpperLeft
		{
			get { return _gridZoneUpperLeft; }
			set
			{
				_gridZoneUpperLeft = value;
				RaisePropertyChanged(_xml_element_GridZoneUpperLeft);
			}
		}

		public string GridZoneUpperRight
		{
			get { return _gridZoneUpperRight; }
			set
			{
				_gridZoneUpperRight = value;
				RaisePropertyChanged(_xml_element_GridZoneUpperRight);
			}
		}

		public string GridZoneLowerLeft
		{
			get { return _gridZoneLowerLeft; }
			set
			{
				_gridZoneLowerLeft = value;
				RaisePropertyChanged(_xml_element_GridZoneLowerLeft);
			}
		}

		public string GridZoneLowerRight
		{
			get { return _gridZoneLowerRight; }
			set
			{
				_gridZoneLowerRight = value;
				RaisePropertyChanged(_xml_element_GridZoneLowerRight);
			}
		}

		public int GridZoneLatitude
		{
			get { return _gridZoneLatitude; }
			set
			{
				_gridZoneLatitude = value;
				RaisePropertyChanged(_xml_element_GridZoneLatitude);
			}
		}

		public int GridZoneLongitude
		{
			get { return _gridZoneLongitude; }
			set
			{
				_gridZoneLongitude = value;
				RaisePropertyChanged(_xml_element_GridZoneLongitude);
			}
		}

		#endregion

		#region XML serialization / deserialization

		/// <summary>
		/// Reads one XML element into a field and reports whether it was consumed, so the caller
		/// can skip or handle unknown elements. Matching is by element name, so elements may arrive
		/// in any order.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at the element, so its own elements are never
			// mistaken for members here.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			
			// Each branch consumes the element through ReadBasicElement, typed as string or int to
			// match the field. It then returns at once so no later branch tests the same element.
			if (reader.Name == _xml_element_GridSquareUpperLeft)
			{
				_gridSquareUpperLeft = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareUpperRight)
			{
				_gridSquareUpperRight = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareLowerLeft)
			{
				_gridSquareLowerLeft = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareLowerRight)
			{
				_gridSquareLowerRight = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareUpperLeftDual)
			{
				_gridSquareUpperLeftDual = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareUpperRightDual)
			{
				_gridSquareUpperRightDual = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareLowerLeftDual)
			{
				_gridSquareLowerLeftDual = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareLowerRightDual)
			{
				_gridSquareLowerRightDual = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareVerticalSeparator)
			{
				_gridSquareVerticalSeparator = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareHorizontalSeparator)
			{
				_gridSquareHorizontalSeparator = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_GridSquareHorizontalSeparatorDual)
			{
				_gridSquareHorizontalSeparatorDual = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_GridZoneUpperLeft)
			{
				_gridZoneUpperLeft = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridZoneUpperRight)
			{
				_gridZoneUpperRight = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridZoneLowerLeft)
			{
				_gridZoneLowerLeft = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridZoneLowerRight)
			{
				_gridZoneLowerRight = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GridZoneLatitude)
			{
				_gridZoneLatitude = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_GridZoneLongitude)
			{
				_gridZoneLongitude = reader.ReadBasicElement<int>();
				return true;
			}
			
			// No name matched, so the element is left for the caller.
			return false;
		}

		/// <summary>
		/// Writes the base elements and then all seventeen members in declaration order. Because
		/// reading matches by name, this order matters only for the shape of the output.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements come first so they lead the output ahead of these members.
			base.WriteXmlElements(writer);
			// Every member is written with false as the third argument, strings and integers
			// alike.
			writer.WriteElement(_xml_element_GridSquareUpperLeft, _gridSquareUpperLeft, false);
			writer.WriteElement(_xml_element_GridSquareUpperRight, _gridSquareUpperRight, false);
			writer.WriteElement(_xml_element_GridSquareLowerLeft, _gridSquareLowerLeft, false);
			writer.WriteElement(_xml_element_GridSquareLowerRight, _gridSquareLowerRight, false);
			writer.WriteElement(_xml_element_GridSquareUpperLeftDual, _gridSquareUpperLeftDual, false);
			writer.WriteElement(_xml_element_GridSquareUpperRightDual, _gridSquareUpperRightDual, false);
			writer.WriteElement(_xml_element_GridSquareLowerLeftDual, _gridSquareLowerLeftDual, false);
			writer.WriteElement(_xml_element_GridSquareLowerRightDual, _gridSquareLowerRightDual, false);
			writer.WriteElement(_xml_element_GridSquareVerticalSeparator, _gridSquareVerticalSeparator, false);
			writer.WriteElement(_xml_element_GridSquareHorizontalSeparator, _gridSquareHorizontalSeparator, false);
			writer.WriteElement(_xml_element_GridSquareHorizontalSeparatorDual, _gridSquareHorizontalSeparatorDual, false);
			writer.WriteElement(_xml_element_GridZoneUpperLeft, _gridZoneUpperLeft, false);
			writer.WriteElement(_xml_element_GridZoneUpperRight, _gridZoneUpperRight, false);
			writer.WriteElement(_xml_element_GridZoneLowerLeft, _gridZoneLowerLeft, false);
			writer.WriteElement(_xml_element_GridZoneLowerRight, _gridZoneLowerRight, false);
			writer.WriteElement(_xml_element_GridZoneLatitude, _gridZoneLatitude, false);
			writer.WriteElement(_xml_element_GridZoneLongitude, _gridZoneLongitude, false);
			
		}

		#endregion

		#region ENC JSON serialization / deserialization

		/// <summary>
		/// Fills a JObject with the base properties and then the seventeen members, using the JSON
		/// names. String members pass true and integer members pass 0 with the settings, so keep
		/// that pairing when adding a member of either type.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The string corners and the "Dual" variants all take the same boolean form of
			// AddValueProperty.
			jObject.AddValueProperty(_json_property_gridSquareUpperLeft, _gridSquareUpperLeft, true);
			jObject.AddValueProperty(_json_property_gridSquareUpperRight, _gridSquareUpperRight, true);
			jObject.AddValueProperty(_json_property_gridSquareLowerLeft, _gridSquareLowerLeft, true);
			jObject.AddValueProperty(_json_property_gridSquareLowerRight, _gridSquareLowerRight, true);
			jObject.AddValueProperty(_json_property_gridSquareUpperLeftDual, _gridSquareUpperLeftDual, true);
			jObject.AddValueProperty(_json_property_gridSquareUpperRightDual, _gridSquareUpperRightDual, true);
			jObject.AddValueProperty(_json_property_gridSquareLowerLeftDual, _gridSquareLowerLeftDual, true);
			jObject.AddValueProperty(_json_property_gridSquareLowerRightDual, _gridSquareLowerRightDual, true);
			// Integer members use the overload that takes 0 and the serialization settings.
			jObject.AddValueProperty(_json_property_gridSquareVerticalSeparator, _gridSquareVerticalSeparator, 0, settings);
			jObject.AddValueProperty(_json_property_gridSquareHorizontalSeparator, _gridSquareHorizontalSeparator, 0, settings);
			jObject.AddValueProperty(_json_property_gridSquareHorizontalSeparatorDual, _gridSquareHorizontalSeparatorDual, 0, settings);
			jObject.AddValueProperty(_json_property_gridZoneUpperLeft, _gridZoneUpperLeft, true);
			jObject.AddValueProperty(_json_property_gridZoneUpperRight, _gridZoneUpperRight, true);
			jObject.AddValueProperty(_json_property_gridZoneLowerLeft, _gridZoneLowerLeft, true);
			jObject.AddValueProperty(_json_property_gridZoneLowerRight, _gridZoneLowerRight, true);
			jObject.AddValueProperty(_json_property_gridZoneLatitude, _gridZoneLatitude, 0, settings);
			jObject.AddValueProperty(_json_property_gridZoneLongitude, _gridZoneLongitude, 0, settings);
		}

		/// <summary>
		/// Reads the base properties first, then each member by JSON name straight into its field
		/// through a ref. No setter runs, so loading raises no change notifications.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base properties are restored before the members, as in Serialize.
			base.Deserialize(jObject, settings);
			// The generic member type follows the ref field, so string fields are read as strings
			// and integer fields as integers.
			jObject.TrySetSimpleMember(_json_property_gridSquareUpperLeft, ref _gridSquareUpperLeft);
			jObject.TrySetSimpleMember(_json_property_gridSquareUpperRight, ref _gridSquareUpperRight);
			jObject.TrySetSimpleMember(_json_property_gridSquareLowerLeft, ref _gridSquareLowerLeft);
			jObject.TrySetSimpleMember(_json_property_gridSquareLowerRight, ref _gridSquareLowerRight);
			jObject.TrySetSimpleMember(_json_property_gridSquareUpperLeftDual, ref _gridSquareUpperLeftDual);
			jObject.TrySetSimpleMember(_json_property_gridSquareUpperRightDual, ref _gridSquareUpperRightDual);
			jObject.TrySetSimpleMember(_json_property_gridSquareLowerLeftDual, ref _gridSquareLowerLeftDual);
			jObject.TrySetSimpleMember(_json_property_gridSquareLowerRightDual, ref _gridSquareLowerRightDual);
			jObject.TrySetSimpleMember(_json_property_gridSquareVerticalSeparator, ref _gridSquareVerticalSeparator);
			jObject.TrySetSimpleMember(_json_property_gridSquareHorizontalSeparator, ref _gridSquareHorizontalSeparator);
			jObject.TrySetSimpleMember(_json_property_gridSquareHorizontalSeparatorDual, ref _gridSquareHorizontalSeparatorDual);
			jObject.TrySetSimpleMember(_json_property_gridZoneUpperLeft, ref _gridZoneUpperLeft);
			jObject.TrySetSimpleMember(_json_property_gridZoneUpperRight, ref _gridZoneUpperRight);
			jObject.TrySetSimpleMember(_json_property_gridZoneLowerLeft, ref _gridZoneLowerLeft);
			jObject.TrySetSimpleMember(_json_property_gridZoneLowerRight, ref _gridZoneLowerRight);
			jObject.TrySetSimpleMember(_json_property_gridZoneLatitude, ref _gridZoneLatitude);
			jObject.TrySetSimpleMember(_json_property_gridZoneLongitude, ref _gridZoneLongitude);
		}

		#endregion

		#region JSON serialization / deserialization

		/// <summary>
		/// Builds an instance from a JSON string by delegating to JsonUtils with the settings. The
		/// result type is nullable.
		/// </summary>
		public static CIMMeterReferenceProperties? FromJson(string json, JsonDeserializationSettings? settings = null)
		{
			return JsonUtils.FromJson<CIMMeterReferenceProperties>(json, settings);
		}

		/// <summary>
		/// Delegates to JsonUtils. The property names and values come from the Serialize override
		/// above.
		/// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Produces a separate instance through ProJsonUtils.Clone rather than copying fields one
		/// by one.
		/// </summary>
		public CIMMeterReferenceProperties Clone()
		{
			return ProJsonUtils.Clone<CIMMeterReferenceProperties>(this);
		}

		#endregion

		#region Binary serialization / deserialization

		/// <summary>
		/// Reads the binary form with no names or tags: each value is taken in exact position. The
		/// order here must stay identical to Serialize, or every later field is read from the wrong
		/// bytes.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// The base fields sit ahead of these members in the stream. This method reads no CLSID
			// of its own.
			base.Deserialize(reader);
			// Strings use the CharacterCount size type, matching the writes in Serialize. A
			// mismatch would misread the length and shift every later field.
			_gridSquareUpperLeft = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareUpperRight = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareLowerLeft = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareLowerRight = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareUpperLeftDual = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareUpperRightDual = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareLowerLeftDual = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridSquareLowerRightDual = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Three Int32 values of 4 bytes each, 12 bytes in all, follow the eight square
			// strings. The two zone integers later add another 8 bytes.
			_gridSquareVerticalSeparator = reader.ReadInt32();
			_gridSquareHorizontalSeparator = reader.ReadInt32();
			_gridSquareHorizontalSeparatorDual = reader.ReadInt32();
			_gridZoneUpperLeft = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridZoneUpperRight = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridZoneLowerLeft = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridZoneLowerRight = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_gridZoneLatitude = reader.ReadInt32();
			_gridZoneLongitude = reader.ReadInt32();
		}

		/// <summary>
		/// Writes the binary form in the order that Deserialize reads it. An optional type GUID
		/// comes first, then the base fields, then the members.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The type GUID is written only when the caller asks for it. The default of true means
			// a plain call starts the stream with it.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base is told not to write a GUID of its own, so the stream carries at most one
			// GUID, this type's CLSID.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_gridSquareUpperLeft, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareUpperRight, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareLowerLeft, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareLowerRight, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareUpperLeftDual, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareUpperRightDual, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareLowerLeftDual, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridSquareLowerRightDual, writer, BinaryUtil.StringSizeType.CharacterCount);
			// writer.Write with an int emits 4 bytes, matching reader.ReadInt32 in Deserialize.
			writer.Write(_gridSquareVerticalSeparator);
			writer.Write(_gridSquareHorizontalSeparator);
			writer.Write(_gridSquareHorizontalSeparatorDual);
			BinaryUtil.WriteString(_gridZoneUpperLeft, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridZoneUpperRight, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridZoneLowerLeft, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_gridZoneLowerRight, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_gridZoneLatitude);
			writer.Write(_gridZoneLongitude);
		}

		#endregion

		#region ISerializationCLSID implementation

		
		/// <summary>
		/// Parameterless constructor used when building an instance before filling it. It sets
		/// nothing, so fields keep their default values.
		/// </summary>
		public CIMMeterReferenceProperties()
		{
		}
		
		/// <summary>
		/// Fixed type GUID that Serialize writes ahead of the fields when writeCLSID is true.
		/// Changing it changes the binary output for this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x1b81e745, 0x023f, 0x4208, 0xa4, 0x59, 0x47, 0x57, 0x38, 0x44, 0x96, 0x49);

		#endregion
	}
}
