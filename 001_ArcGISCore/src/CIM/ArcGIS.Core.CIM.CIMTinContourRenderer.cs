/*
 * Holds the contour settings of a TIN renderer and moves them between the object model and three
 * stored forms: XML, JSON and a binary stream. Each setter stores its value and raises a change
 * notification keyed by the matching XML element name. Every reader and writer hands off to the
 * base renderer first, then handles this class's eleven fields in one fixed order. Binary reading
 * must follow exactly the order binary writing uses, because the stream carries no field names.
 * Cloning is delegated to ProJsonUtils.Clone.
 */
#pragma warning disable 1591
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal;
using ArcGIS.Core.Internal;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// TINContourRenderer.
  /// </summary>
  public  class CIMTinContourRenderer : CIMTinRenderer
  {
		/// <summary>
		/// XML element names matched by ReadXmlElement and written by WriteXmlElements; the setters
		/// also pass them to RaisePropertyChanged, so a rename changes both the stored XML and the
		/// change-notification key.
		/// </summary>
		private const string _xml_element_ContourDescription = "ContourDescription";
		private const string _xml_element_ContourInterval = "ContourInterval";
		private const string _xml_element_ContourLabel = "ContourLabel";
		private const string _xml_element_ContourSymbol = "ContourSymbol";
		private const string _xml_element_IndexContourDescription = "IndexContourDescription";
		private const string _xml_element_IndexContourFactor = "IndexContourFactor";
		private const string _xml_element_IndexContourLabel = "IndexContourLabel";
		private const string _xml_element_IndexContourSymbol = "IndexContourSymbol";
		private const string _xml_element_ReferenceContourHeight = "ReferenceContourHeight";
		private const string _xml_element_UseIntervalScaleBreaks = "UseIntervalScaleBreaks";
		private const string _xml_element_ContourIntervalScaleBreaks = "ContourIntervalScaleBreaks";

		/// <summary>
		/// JSON property names used by both Serialize and Deserialize; each must match in both
		/// places, or a value written under one name is not read back.
		/// </summary>
		private const string _json_property_contourDescription = "contourDescription";
		private const string _json_property_contourInterval = "contourInterval";
		private const string _json_property_contourLabel = "contourLabel";
		private const string _json_property_contourSymbol = "contourSymbol";
		private const string _json_property_indexContourDescription = "indexContourDescription";
		private const string _json_property_indexContourFactor = "indexContourFactor";
		private const string _json_property_indexContourLabel = "indexContourLabel";
		private const string _json_property_indexContourSymbol = "indexContourSymbol";
		private const string _json_property_referenceContourHeight = "referenceContourHeight";
		private const string _json_property_useIntervalScaleBreaks = "useIntervalScaleBreaks";
		private const string _json_property_contourIntervalScaleBreaks = "contourIntervalScaleBreaks";

		#region Backing Fields

		/// <summary>
		/// The serializers assign these fields directly rather than through the properties, so
		/// loading from XML, JSON or binary raises no property-change notifications.
		/// </summary>
		private string _contourDescription;
		/// <summary>
		/// A double that starts at 0.0; the JSON writer receives 0.0 as this field's default value.
		/// </summary>
		private double _contourInterval;
		private string _contourLabel;
		private CIMSymbolReference _contourSymbol;
		private string _indexContourDescription;
		/// <summary>
		/// Starts at 0; the binary form stores it as a four-byte Int32 and the JSON writer receives
		/// 0 as its default.
		/// </summary>
		private int _indexContourFactor;
		private string _indexContourLabel;
		private CIMSymbolReference _indexContourSymbol;
		private double _referenceContourHeight;
		private bool _useIntervalScaleBreaks;
		/// <summary>
		/// May be null, and nothing here sets it to an empty array, so readers of the property must
		/// allow for null.
		/// </summary>
		private CIMContourIntervalScaleBreak[] _contourIntervalScaleBreaks;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the contour description.
		/// </summary>
		/// <value> The contour description. </value>
		public string ContourDescription
		{
			get
			{
				return _contourDescription;
			}
			set
			{
				// No check is made on the value; null or empty strings are stored and then
				// serialized like any other value.
				_contourDescription = value;
				RaisePropertyChanged(_xml_element_ContourDescription);
			}
		}

		/// <summary>
		/// Gets or sets the contour interval.
		/// </summary>
		/// <value> The contour interval. </value>
		public double ContourInterval
		{
			get
			{
				return _contourInterval;
			}
			set
			{
				// No range check: a zero or negative interval is stored as given, and the
				// notification fires even when the new value equals the old one.
				_contourInterval = value;
				RaisePropertyChanged(_xml_element_ContourInterval);
			}
		}

		/// <summary>
		/// Gets or sets the contour label.
		/// </summary>
		/// <value> The contour label. </value>
		public string ContourLabel
		{
			get
			{
				return _contourLabel;
			}
			set
			{
				_contourLabel = value;
				RaisePropertyChanged(_xml_element_ContourLabel);
			}
		}

		/// <summary>
		/// Gets or sets the contour symbol reference.
		/// </summary>
		/// <value> The contour symbol. </value>
		public CIMSymbolReference ContourSymbol
		{
			get
			{
				return _contourSymbol;
			}
			set
			{
				// Only the reference is stored, so later edits made to the same symbol object by
				// the caller show up here without raising a notification.
				_contourSymbol = value;
				RaisePropertyChanged(_xml_element_ContourSymbol);
			}
		}

		/// <summary>
		/// Gets or sets the index contour description.
		/// </summary>
		/// <value> The index contour description. </value>
		public string IndexContourDescription
		{
			get
			{
				return _indexContourDescription;
			}
			set
			{
				_indexContourDescription = value;
				RaisePropertyChanged(_xml_element_IndexContourDescription);
			}
		}

		/// <summary>
		/// Gets or sets the index contour factor.
		/// </summary>
		/// <value> The index contour factor. </value>
		public int IndexContourFactor
		{
			get
			{
				return _indexContourFactor;
			}
			set
			{
				// Any int is accepted, including zero and negatives; its meaning is left to code
				// that consumes the renderer.
				_indexContourFactor = value;
				RaisePropertyChanged(_xml_element_IndexContourFactor);
			}
		}

		/// <summary>
		/// Gets or sets the index contour label.
		/// </summary>
		/// <value> The index contour label. </value>
		public string IndexContourLabel
		{
			get
			{
				return _indexContourLabel;
			}
			set
			{
				_indexContourLabel = value;
				RaisePropertyChanged(_xml_element_IndexContourLabel);
			}
		}

		/// <summary>
		/// Gets or sets the index contour symbol reference.
		/// </summary>
		/// <value> The index contour symbol. </value>
		public CIMSymbolReference IndexContourSymbol
		{
			get
			{
				return _indexContourSymbol;
			}
			set
			{
				_indexContourSymbol = value;
				RaisePropertyChanged(_xml_element_IndexContourSymbol);
			}
		}

		/// <summary>
		/// Gets or sets the reference contour height.
		/// </summary>
		/// <value> The reference contour height. </value>
		public double ReferenceContourHeight
		{
			get
			{
				return _referenceContourHeight;
			}
			set
			{
				_referenceContourHeight = value;
				RaisePropertyChanged(_xml_element_ReferenceContourHeight);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether use interval scale breaks.
		/// </summary>
		/// <value> The use interval scale breaks. </value>
		public bool UseIntervalScaleBreaks
		{
			get
			{
				return _useIntervalScaleBreaks;
			}
			set
			{
				_useIntervalScaleBreaks = value;
				RaisePropertyChanged(_xml_element_UseIntervalScaleBreaks);
			}
		}

		/// <summary>
		/// Gets or sets the contour interval scale breaks.
		/// </summary>
		/// <value> The contour interval scale breaks. </value>
		public CIMContourIntervalScaleBreak[] ContourIntervalScaleBreaks
		{
			get
			{
				return _contourIntervalScaleBreaks;
			}
			set
			{
				// Only the array reference is kept, so later changes to its elements through the
				// caller's reference are seen here without raising a notification.
				_contourIntervalScaleBreaks = value;
				RaisePropertyChanged(_xml_element_ContourIntervalScaleBreaks);
			}
		}

		#endregion

		#region ToXml
		/// <summary>
		/// Reads an xml element
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>true if successful. False otherwise</returns>
		/// <exception cref="ArgumentNullException">if a required element is not present</exception>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance to consume the current element; if it claims a
			// name, the matching check below is never reached for that element.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			// Each check compares the reader's current element name exactly (case-sensitive),
			// reads the value with the matching typed helper into the backing field, and returns
			// true to mark the element as consumed.
			if (reader.Name == _xml_element_ContourDescription)
			{
				_contourDescription = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ContourInterval)
			{
				_contourInterval = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ContourLabel)
			{
				_contourLabel = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ContourSymbol)
			{
				_contourSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_IndexContourDescription)
			{
				_indexContourDescription = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_IndexContourFactor)
			{
				_indexContourFactor = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_IndexContourLabel)
			{
				_indexContourLabel = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_IndexContourSymbol)
			{
				_indexContourSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_ReferenceContourHeight)
			{
				_referenceContourHeight = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_UseIntervalScaleBreaks)
			{
				_useIntervalScaleBreaks = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ContourIntervalScaleBreaks)
			{
				// The scale-break array is read as a whole CIM array element and replaces any
				// array already held.
				_contourIntervalScaleBreaks = reader.ReadCIMArrayElement<CIMContourIntervalScaleBreak>();
				return true;
			}
			// False tells the caller that neither the base class nor this class recognizes the
			// element.
			return false;
		}

		/// <summary>
		/// Writes xml element
		/// </summary>
		/// <param name="writer">xml writer</param>
		/// <exception cref="ArgumentNullException">if a required element is not set</exception>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, then this class's elements in the order below,
			// which matches the order of checks in ReadXmlElement.
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_ContourDescription, _contourDescription, false);
			writer.WriteElement<double>(_xml_element_ContourInterval, _contourInterval, false);
			writer.WriteElement<string>(_xml_element_ContourLabel, _contourLabel, false);
			writer.WriteElement<CIMSymbolReference>(_xml_element_ContourSymbol, _contourSymbol, false);
			writer.WriteElement<string>(_xml_element_IndexContourDescription, _indexContourDescription, false);
			writer.WriteElement<int>(_xml_element_IndexContourFactor, _indexContourFactor, false);
			writer.WriteElement<string>(_xml_element_IndexContourLabel, _indexContourLabel, false);
			writer.WriteElement<CIMSymbolReference>(_xml_element_IndexContourSymbol, _indexContourSymbol, false);
			writer.WriteElement<double>(_xml_element_ReferenceContourHeight, _referenceContourHeight, false);
			writer.WriteElement<bool>(_xml_element_UseIntervalScaleBreaks, _useIntervalScaleBreaks, false);
			// The scale-break array is written through the array writer rather than WriteElement,
			// matching ReadCIMArrayElement on the read side.
			writer.WriteArrayElement<CIMContourIntervalScaleBreak>(_xml_element_ContourIntervalScaleBreaks, _contourIntervalScaleBreaks, false);
		}
		#endregion ToXml

		#region ToJson
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties go into the same JObject first; this class then adds its own
			// properties to it.
			base.Serialize(jObject, settings);
			// String values are added with a boolean flag, value types with a default (0.0, 0 or
			// false) plus the settings, and symbols and the scale-break array through the CIM
			// object helpers.
			jObject.AddValueProperty(_json_property_contourDescription, _contourDescription, true);
			jObject.AddValueProperty(_json_property_contourInterval, _contourInterval, (double)0.0, settings);
			jObject.AddValueProperty(_json_property_contourLabel, _contourLabel, true);
			jObject.AddCIMObjectProperty(_json_property_contourSymbol, _contourSymbol, settings);
			jObject.AddValueProperty(_json_property_indexContourDescription, _indexContourDescription, true);
			jObject.AddValueProperty(_json_property_indexContourFactor, _indexContourFactor, 0, settings);
			jObject.AddValueProperty(_json_property_indexContourLabel, _indexContourLabel, true);
			jObject.AddCIMObjectProperty(_json_property_indexContourSymbol, _indexContourSymbol, settings);
			jObject.AddValueProperty(_json_property_referenceContourHeight, _referenceContourHeight, (double)0.0, settings);
			jObject.AddValueProperty(_json_property_useIntervalScaleBreaks, _useIntervalScaleBreaks, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_contourIntervalScaleBreaks, _contourIntervalScaleBreaks, settings);
		}
		
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Each member is passed by ref so the helper writes straight into the backing field,
			// bypassing the setters and their notifications.
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember<string>(_json_property_contourDescription, ref _contourDescription);
			jObject.TrySetSimpleMember<double>(_json_property_contourInterval, ref _contourInterval);
			jObject.TrySetSimpleMember<string>(_json_property_contourLabel, ref _contourLabel);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_contourSymbol, ref _contourSymbol, settings);
			jObject.TrySetSimpleMember<string>(_json_property_indexContourDescription, ref _indexContourDescription);
			jObject.TrySetSimpleMember<int>(_json_property_indexContourFactor, ref _indexContourFactor);
			jObject.TrySetSimpleMember<string>(_json_property_indexContourLabel, ref _indexContourLabel);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_indexContourSymbol, ref _indexContourSymbol, settings);
			jObject.TrySetSimpleMember<double>(_json_property_referenceContourHeight, ref _referenceContourHeight);
			jObject.TrySetSimpleMember<bool>(_json_property_useIntervalScaleBreaks, ref _useIntervalScaleBreaks);
			// The scale-break array goes through the CIM array helper with the settings, as on the
			// write side.
			jObject.TrySetCIMObjectArrayMember<CIMContourIntervalScaleBreak>(_json_property_contourIntervalScaleBreaks, ref _contourIntervalScaleBreaks, settings);
		}
		
		/// <summary>
		/// Converts a json-serialized TINContourRenderer to a TINContourRenderer
		/// </summary>
		/// <param name="json">json-serialization of a TINContourRenderer</param>
		/// <param name="settings">settings to tweak the deserialization process</param>
		/// <returns>The corresponding typed-object</returns>
		public static CIMTinContourRenderer FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMTinContourRenderer>(json, settings);

		/// <summary>
		/// Returns a json string that represents the CIMTinContourRenderer
		/// </summary>
		/// <param name="settings">settings to tweak the serialization process</param>
		/// <returns>The json-serialized form of the CIMTinContourRenderer</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		#endregion ToJson

		#region Clone
		/// <summary>
		/// Creates a clone of the current object.
		/// </summary>
		/// <returns>An object clone.</returns>
		public CIMTinContourRenderer Clone()
		{
			// The helper's result is cast back to this type; the cast throws InvalidCastException
			// if the returned object is of an unrelated type.
			return (CIMTinContourRenderer)ProJsonUtils.Clone(this);
		}
		#endregion Clone

		#region ToBinary
		/// <summary>
		/// Fixed class identifier that Serialize writes ahead of the field data when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(666241932, 31247, 17407, 158, 81, 86, 61, 17, 230, 88, 241);

		internal override void Deserialize(BinaryReader reader)
		{
			// The base fields come first in the stream, so they are read before this class's
			// fields, mirroring Serialize.
			base.Deserialize(reader);
			// Strings use a character-count length prefix; the same size type must be used here
			// and in Serialize, or the stream goes out of step.
			_contourDescription = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// BinaryReader.ReadDouble consumes eight bytes, matching BinaryWriter.Write(double) in
			// Serialize.
			_contourInterval = reader.ReadDouble();
			_contourLabel = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The as cast yields null instead of throwing if the stored object is not a
			// CIMSymbolReference.
			_contourSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			_indexContourDescription = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// Four bytes are consumed, matching writer.Write on the int field in Serialize.
			_indexContourFactor = reader.ReadInt32();
			_indexContourLabel = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_indexContourSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			_referenceContourHeight = reader.ReadDouble();
			_useIntervalScaleBreaks = reader.ReadVariantBool(true);
			// The array is filled through ref into the backing field, like the other helper-based
			// reads.
			BinaryUtil.ReadCIMObjectArray<CIMContourIntervalScaleBreak>(ref _contourIntervalScaleBreaks, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is written only when the caller asks for it, so the same method can
			// write the body alone.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// The base is passed false so it writes no identifier of its own; only this class's
			// CLSID can precede the data.
			base.Serialize(writer, false);
			// This write order is the exact order Deserialize reads in; adding or moving a field
			// here requires the same change there.
			BinaryUtil.WriteString(_contourDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			// BinaryWriter.Write(double) emits eight bytes.
			writer.Write(_contourInterval);
			BinaryUtil.WriteString(_contourLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_contourSymbol, writer);
			BinaryUtil.WriteString(_indexContourDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The int overload writes a four-byte little-endian value, matching ReadInt32 on the
			// read side.
			writer.Write(_indexContourFactor);
			BinaryUtil.WriteString(_indexContourLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_indexContourSymbol, writer);
			writer.Write(_referenceContourHeight);
			// The bool goes through the variant-bool writer, matching ReadVariantBool in
			// Deserialize, not BinaryWriter's one-byte bool.
			BinaryUtil.WriteVariantBool(_useIntervalScaleBreaks, writer);
			// The scale-break array is written last, so it is also the last field Deserialize
			// reads.
			BinaryUtil.WriteCIMObjectArray<CIMContourIntervalScaleBreak>(_contourIntervalScaleBreaks, writer);
		}
		#endregion ToBinary

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CIMTinContourRenderer()
		{
		}
  }
}
#pragma warning restore 1591
