/*
 * Holds the settings of a north-arrow element that adds a time, a spatial-reference zone, two
 * declination values, rounding and formatting flags, seven symbol references and a product
 * specification to what CIMNorthArrow already stores. It converts them to and from three formats:
 * XML, JSON and a binary stream. Each setter stores its value and then raises a property-changed
 * notification, using the field's XML element name as the notification name. In every format the
 * base class's data is handled first and this class's fields follow in one fixed order. The binary
 * reader and writer must keep exactly the same order, because that stream carries no field names.
 * FromJson, ToJson and Clone hand the work to generic helpers.
 */
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Derives from CIMNorthArrow, so everything the base stores is read and written before the
	/// fields declared here in all three formats.
	/// </summary>
	public class CIMTopoNorthArrow : CIMNorthArrow
	{
		#region Constructors

		/// <summary>
		/// Leaves every field at its initializer. All eight bool flags start true, DateInterval
		/// starts at 0, ProductSpecification starts at its enum's zero value, and the object
		/// references start null.
		/// </summary>
		public CIMTopoNorthArrow()
		{
		}
		#endregion

		#region Non-public members
		#region Property Name Constants

		/// <summary>
		/// These names do two jobs: they are the XML tags, and they are the names passed to
		/// RaisePropertyChanged. Renaming one changes both the serialized XML and the notification
		/// that listeners receive.
		/// </summary>
		private const string _xml_element_Date = "Date";
		private const string _xml_element_Zone = "Zone";
		private const string _xml_element_IsPrimaryZone = "IsPrimaryZone";
		private const string _xml_element_GMAngle = "GMAngle";
		private const string _xml_element_GridConvergence = "GridConvergence";
		private const string _xml_element_DirectionalNotes = "DirectionalNotes";
		private const string _xml_element_LeadingZero = "LeadingZero";
		private const string _xml_element_RoundGMAngle = "RoundGMAngle";
		private const string _xml_element_RoundMils = "RoundMils";
		private const string _xml_element_AutoUpdate = "AutoUpdate";
		private const string _xml_element_LargeSize = "LargeSize";
		private const string _xml_element_TextSymbol = "TextSymbol";
		private const string _xml_element_LineSymbol = "LineSymbol";
		private const string _xml_element_TrueNorthMarkerSymbol = "TrueNorthMarkerSymbol";
		private const string _xml_element_MagneticNorthNegativeSymbol = "MagneticNorthNegativeSymbol";
		private const string _xml_element_MagneticNorthPositiveSymbol = "MagneticNorthPositiveSymbol";
		private const string _xml_element_MagneticNorthZeroSymbol = "MagneticNorthZeroSymbol";
		private const string _xml_element_DeclinationArcSymbol = "DeclinationArcSymbol";
		private const string _xml_element_ProductSpecification = "ProductSpecification";
		private const string _xml_element_DrawToSpecification = "DrawToSpecification";
		private const string _xml_element_DateInterval = "DateInterval";

		/// <summary>
		/// These camelCase names are used only by the JSON Serialize and Deserialize methods.
		/// Changing one means JSON written under the old name no longer fills that field when read
		/// back.
		/// </summary>
		private const string _json_property_date = "date";
		private const string _json_property_zone = "zone";
		private const string _json_property_isPrimaryZone = "isPrimaryZone";
		private const string _json_property_gMAngle = "gMAngle";
		private const string _json_property_gridConvergence = "gridConvergence";
		private const string _json_property_directionalNotes = "directionalNotes";
		private const string _json_property_leadingZero = "leadingZero";
		private const string _json_property_roundGMAngle = "roundGMAngle";
		private const string _json_property_roundMils = "roundMils";
		private const string _json_property_autoUpdate = "autoUpdate";
		private const string _json_property_largeSize = "largeSize";
		private const string _json_property_textSymbol = "textSymbol";
		private const string _json_property_lineSymbol = "lineSymbol";
		private const string _json_property_trueNorthMarkerSymbol = "trueNorthMarkerSymbol";
		private const string _json_property_magneticNorthNegativeSymbol = "magneticNorthNegativeSymbol";
		private const string _json_property_magneticNorthPositiveSymbol = "magneticNorthPositiveSymbol";
		private const string _json_property_magneticNorthZeroSymbol = "magneticNorthZeroSymbol";
		private const string _json_property_declinationArcSymbol = "declinationArcSymbol";
		private const string _json_property_productSpecification = "productSpecification";
		private const string _json_property_drawToSpecification = "drawToSpecification";
		private const string _json_property_dateInterval = "dateInterval";

		#endregion
		#endregion
		#region Properties

		/// <summary>
		/// Must be a reference type, because the binary reader obtains it with an as-cast. Its
		/// default value is therefore null.
		/// </summary>
		private TimeInstant _date = default;
		public TimeInstant Date
		{
			get { return _date; }
			// Raises the notification on every assignment, even when the new value equals the old
			// one, because there is no comparison before it.
			set { _date = value; RaisePropertyChanged(_xml_element_Date); }
		}

		/// <summary>
		/// Unlike the CIM-typed members, the zone goes through geometry or external-object helpers
		/// in each format: WriteGeometryElement and ReadGeometryElement in XML, the external-object
		/// helpers in JSON, and the spatial-reference helpers in binary.
		/// </summary>
		private ArcGIS.Core.Geometry.SpatialReference _zone;
		public ArcGIS.Core.Geometry.SpatialReference Zone
		{
			get { return _zone; }
			set { _zone = value; RaisePropertyChanged(_xml_element_Zone); }
		}

		/// <summary>
		/// The initializer value true is the same value passed as the default to AddValueProperty
		/// in JSON and to ReadVariantBool in binary. If this initializer is changed, those call
		/// sites should be changed to match.
		/// </summary>
		private bool _isPrimaryZone = true;
		public bool IsPrimaryZone
		{
			get { return _isPrimaryZone; }
			set { _isPrimaryZone = value; RaisePropertyChanged(_xml_element_IsPrimaryZone); }
		}

		/// <summary>
		/// Holds one CIMDeclination object, as does GridConvergence below. Both are serialized as
		/// nested CIM objects, so their own fields travel with them.
		/// </summary>
		private CIMDeclination _gMAngle;
		public CIMDeclination GMAngle
		{
			get { return _gMAngle; }
			set { _gMAngle = value; RaisePropertyChanged(_xml_element_GMAngle); }
		}

		private CIMDeclination _gridConvergence;
		public CIMDeclination GridConvergence
		{
			get { return _gridConvergence; }
			set { _gridConvergence = value; RaisePropertyChanged(_xml_element_GridConvergence); }
		}

		private bool _directionalNotes = true;
		public bool DirectionalNotes
		{
			get { return _directionalNotes; }
			set { _directionalNotes = value; RaisePropertyChanged(_xml_element_DirectionalNotes); }
		}

		private bool _leadingZero = true;
		public bool LeadingZero
		{
			get { return _leadingZero; }
			set { _leadingZero = value; RaisePropertyChanged(_xml_element_LeadingZero); }
		}

		private bool _roundGMAngle = true;
		public bool RoundGMAngle
		{
			get { return _roundGMAngle; }
			set { _roundGMAngle = value; RaisePropertyChanged(_xml_element_RoundGMAngle); }
		}
	
		private bool _roundMils = true;
		public bool RoundMils
		{
			get { return _roundMils; }
			set { _roundMils = value; RaisePropertyChanged(_xml_element_RoundMils); }
		}
	
		private bool _autoUpdate = true;
		public bool AutoUpdate
		{
			get { return _autoUpdate; }
			set { _autoUpdate = value; RaisePropertyChanged(_xml_element_AutoUpdate); }
		}

		private bool _largeSize = true;
		public bool LargeSize
		{
			get { return _largeSize; }
			set { _largeSize = value; RaisePropertyChanged(_xml_element_LargeSize); }
		}

		private CIMSymbolReference _textSymbol;
		/// <summary>
		/// This property defines the label symbol.
		/// </summary>
		public CIMSymbolReference TextSymbol
		{
			get { return _textSymbol; }
			set { _textSymbol = value; RaisePropertyChanged(_xml_element_TextSymbol); }
		}

		private CIMSymbolReference _lineSymbol;
		public CIMSymbolReference LineSymbol
		{
			get { return _lineSymbol; }
			set { _lineSymbol = value; RaisePropertyChanged(_xml_element_LineSymbol); }
		}
	
		private CIMSymbolReference _trueNorthMarkerSymbol;
		/// <summary>
		/// This property defines the north marker symbol.
		/// </summary>
		public CIMSymbolReference TrueNorthMarkerSymbol
		{
			get { return _trueNorthMarkerSymbol; }
			set { _trueNorthMarkerSymbol = value; RaisePropertyChanged(_xml_element_TrueNorthMarkerSymbol); }
		}

		private CIMSymbolReference _magneticNorthNegativeSymbol;
		/// <summary>
		/// This property defines the negative magnetic north marker symbol.
		/// </summary>
		public CIMSymbolReference MagneticNorthNegativeSymbol
		{
			get { return _magneticNorthNegativeSymbol; }
			set { _magneticNorthNegativeSymbol = value; RaisePropertyChanged(_xml_element_MagneticNorthNegativeSymbol); }
		}

		private CIMSymbolReference _magneticNorthPositiveSymbol;
		/// <summary>
		/// This property defines the positive magnetic north marker symbol.
		/// </summary>
		public CIMSymbolReference MagneticNorthPositiveSymbol
		{
			get { return _magneticNorthPositiveSymbol; }
			set { _magneticNorthPositiveSymbol = value; RaisePropertyChanged(_xml_element_MagneticNorthPositiveSymbol); }
		}
	
		private CIMSymbolReference _magneticNorthZeroSymbol;
		/// <summary>
		/// This property defines the magnetic north marker symbol used when there is 
		/// zero declination.
		/// </summary>
		public CIMSymbolReference MagneticNorthZeroSymbol
		{
			get { return _magneticNorthZeroSymbol; }
			set { _magneticNorthZeroSymbol = value; RaisePropertyChanged(_xml_element_MagneticNorthZeroSymbol);}
		}
	
		private CIMSymbolReference _declinationArcSymbol;
		/// <summary>
		/// This property defines the declination arc symbol.
		/// </summary>
		public CIMSymbolReference DeclinationArcSymbol
		{
			get { return _declinationArcSymbol; }
			set { _declinationArcSymbol = value; RaisePropertyChanged(_xml_element_DeclinationArcSymbol); }
		}

		/// <summary>
		/// Has no initializer, so it starts at the enum's zero value. Binary stores it as a raw
		/// Int32, while JSON stores it as enum text.
		/// </summary>
		private MapProductSpecType _productSpecification;
		public MapProductSpecType ProductSpecification
		{
			get { return _productSpecification; }
			set { _productSpecification = value; RaisePropertyChanged(_xml_element_ProductSpecification); }
		}
	
		private bool _drawToSpecification = true;
		public bool DrawToSpecification
		{
			get { return _drawToSpecification; }
			set { _drawToSpecification = value; RaisePropertyChanged(_xml_element_DrawToSpecification); }
		}

		/// <summary>
		/// The initial value 0 is the same value passed as the default to AddValueProperty for
		/// dateInterval in JSON.
		/// </summary>
		private int _dateInterval = 0;
		public int DateInterval
		{
			get { return _dateInterval; }
			set { _dateInterval = value; RaisePropertyChanged(_xml_element_DateInterval); }
		}

		#endregion
		#region CIM Serialization

		/// <summary>
		/// Handles one XML element whose name is at the reader's current position. It returns true
		/// when that element filled a field and false when the name is not one this class knows.
		/// Fields are assigned directly rather than through the setters, so loading raises no
		/// property-changed notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class is asked first, so an element name it recognizes never reaches the
			// checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Date)
			{
				// The time uses the external-element reader, while the declinations and symbols
				// use ReadCIMElement. Mixing these up would parse the element with the wrong
				// reader.
				this._date = reader.ReadExternalElement<TimeInstant>();
				return true;
			}

			if (reader.Name == _xml_element_Zone)
			{
				// Reads the spatial reference through the geometry reader, matching the
				// WriteGeometryElement call in WriteXmlElements.
				this._zone = reader.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>();
				return true;
			}

			if (reader.Name == _xml_element_IsPrimaryZone)
			{
				this._isPrimaryZone = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_GMAngle)
			{
				this._gMAngle = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMDeclination>();
				return true;
			}

			if (reader.Name == _xml_element_GridConvergence)
			{
				this._gridConvergence = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMDeclination>();
				return true;
			}

			if (reader.Name == _xml_element_DirectionalNotes)
			{
				this._directionalNotes = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_LeadingZero)
			{
				this._leadingZero = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_RoundGMAngle)
			{
				this._roundGMAngle = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_RoundMils)
			{
				this._roundMils = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_AutoUpdate)
			{
				this._autoUpdate = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_LargeSize)
			{
				this._largeSize = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_TextSymbol)
			{
				this._textSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_LineSymbol)
			{
				this._lineSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_TrueNorthMarkerSymbol)
			{
				this._trueNorthMarkerSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_MagneticNorthNegativeSymbol)
			{
				this._magneticNorthNegativeSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_MagneticNorthPositiveSymbol)
			{
				this._magneticNorthPositiveSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_MagneticNorthZeroSymbol)
			{
				this._magneticNorthZeroSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_DeclinationArcSymbol)
			{
				this._declinationArcSymbol = reader.ReadCIMElement<ArcGIS.Core.CIM.CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_ProductSpecification)
			{
				// The enum is read as a basic element, matching the WriteElement call that writes
				// it.
				this._productSpecification = reader.ReadBasicElement<MapProductSpecType>();
				return true;
			}

			if (reader.Name == _xml_element_DrawToSpecification)
			{
				this._drawToSpecification = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_DateInterval)
			{
				this._dateInterval = reader.ReadBasicElement<int>();
				return true;
			}

			// Returns false so the caller can decide what to do with an element name that neither
			// this class nor its base handles.
			return false;
		}

		/// <summary>
		/// Writes the base class's elements first, then one element per field in declaration order.
		/// Because ReadXmlElement matches elements by name, this write order shapes the output but
		/// does not matter for reading.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Every call in this method passes false as the last argument, so a new field should
			// follow the same pattern.
			writer.WriteElement<TimeInstant>(_xml_element_Date, this._date, false);
			writer.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(_xml_element_Zone, this._zone, false);
			writer.WriteElement<bool>(_xml_element_IsPrimaryZone, this._isPrimaryZone, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMDeclination>(_xml_element_GMAngle, this._gMAngle, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMDeclination>(_xml_element_GridConvergence, this._gridConvergence, false);
			writer.WriteElement<bool>(_xml_element_DirectionalNotes, this._directionalNotes, false);
			writer.WriteElement<bool>(_xml_element_LeadingZero, this._leadingZero, false);
			writer.WriteElement<bool>(_xml_element_RoundGMAngle, this._roundGMAngle, false);
			writer.WriteElement<bool>(_xml_element_RoundMils, this._roundMils, false);
			writer.WriteElement<bool>(_xml_element_AutoUpdate, this._autoUpdate, false);
			writer.WriteElement<bool>(_xml_element_LargeSize, this._largeSize, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_TextSymbol, this._textSymbol, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_LineSymbol, this._lineSymbol, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_TrueNorthMarkerSymbol, this._trueNorthMarkerSymbol, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_MagneticNorthNegativeSymbol, this._magneticNorthNegativeSymbol, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_MagneticNorthPositiveSymbol, this._magneticNorthPositiveSymbol, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_MagneticNorthZeroSymbol, this._magneticNorthZeroSymbol, false);
			writer.WriteElement<ArcGIS.Core.CIM.CIMSymbolReference>(_xml_element_DeclinationArcSymbol, this._declinationArcSymbol, false);
			writer.WriteElement<MapProductSpecType>(_xml_element_ProductSpecification, this._productSpecification, false);
			writer.WriteElement<bool>(_xml_element_DrawToSpecification, this._drawToSpecification, false);
			writer.WriteElement<int>(_xml_element_DateInterval, this._dateInterval, false);
		}

		#endregion
		#region JSON Serialization

		/// <summary>
		/// Adds the base class's properties first, then this class's properties. The bool members
		/// pass true as their default and DateInterval passes 0, and each of these matches the
		/// corresponding field initializer.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_date, this._date, settings);
			jObject.AddExternalObjectProperty(_json_property_zone, this._zone, settings);
			jObject.AddValueProperty(_json_property_isPrimaryZone, this._isPrimaryZone, true, settings);
			jObject.AddCIMObjectProperty(_json_property_gMAngle, this._gMAngle, settings);
			jObject.AddCIMObjectProperty(_json_property_gridConvergence, this._gridConvergence, settings);
			jObject.AddValueProperty(_json_property_directionalNotes, this._directionalNotes, true, settings);
			jObject.AddValueProperty(_json_property_leadingZero, this._leadingZero, true, settings);
			jObject.AddValueProperty(_json_property_roundGMAngle, this._roundGMAngle, true, settings);
			jObject.AddValueProperty(_json_property_roundMils, this._roundMils, true, settings);
			jObject.AddValueProperty(_json_property_autoUpdate, this._autoUpdate, true, settings);
			jObject.AddValueProperty(_json_property_largeSize, this._largeSize, true, settings);
			jObject.AddCIMObjectProperty(_json_property_textSymbol, this._textSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_lineSymbol, this._lineSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_trueNorthMarkerSymbol, this._trueNorthMarkerSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_magneticNorthNegativeSymbol, this._magneticNorthNegativeSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_magneticNorthPositiveSymbol, this._magneticNorthPositiveSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_magneticNorthZeroSymbol, this._magneticNorthZeroSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_declinationArcSymbol, this._declinationArcSymbol, settings);
			// This member is assigned straight through the indexer instead of through an
			// AddValueProperty call that takes settings. The property is therefore set
			// unconditionally, as the enum's text.
			jObject[_json_property_productSpecification] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_productSpecification);
			jObject.AddValueProperty(_json_property_drawToSpecification, this._drawToSpecification, true, settings);
			jObject.AddValueProperty(_json_property_dateInterval, this._dateInterval, 0, settings);
		}

		/// <summary>
		/// Fills the base class's members first, then this class's members. Each field is passed by
		/// ref, so the helpers write straight into the backing fields, bypassing the setters and
		/// their notifications. The zone uses ProJsonUtils and takes no settings, unlike the
		/// CIM-object members.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_date, ref this._date, settings);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_zone, ref this._zone);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_isPrimaryZone, ref this._isPrimaryZone);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_gMAngle, ref this._gMAngle, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_gridConvergence, ref this._gridConvergence, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_directionalNotes, ref this._directionalNotes);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_leadingZero, ref this._leadingZero);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_roundGMAngle, ref this._roundGMAngle);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_roundMils, ref this._roundMils);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_autoUpdate, ref this._autoUpdate);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_largeSize, ref this._largeSize);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_textSymbol, ref this._textSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_lineSymbol, ref this._lineSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_trueNorthMarkerSymbol, ref this._trueNorthMarkerSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_magneticNorthNegativeSymbol, ref this._magneticNorthNegativeSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_magneticNorthPositiveSymbol, ref this._magneticNorthPositiveSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_magneticNorthZeroSymbol, ref this._magneticNorthZeroSymbol, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_declinationArcSymbol, ref this._declinationArcSymbol, settings);
			// Reads the enum through the enum helper, matching the text form written in Serialize.
			JsonUtils.TrySetEnumMember(jObject, _json_property_productSpecification, ref this._productSpecification);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_drawToSpecification, ref this._drawToSpecification);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_dateInterval, ref this._dateInterval);
		}

		/// <summary>
		/// Parses the JSON text into a new instance through the generic helper, which ends up
		/// calling the Deserialize override above.
		/// </summary>
		public static CIMTopoNorthArrow FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTopoNorthArrow>(json, settings);
		}
	
		/// <summary>
		/// Turns this instance into JSON text through the generic helper, which relies on the JSON
		/// Serialize override.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Delegates to the generic Clone extension and returns the result typed as this class, so
		/// callers need no cast.
		/// </summary>
		public CIMTopoNorthArrow Clone()
		{
			return this.Clone<CIMTopoNorthArrow>();
		}

		#endregion
		#region Serialization

		/// <summary>
		/// A fixed identifier for this type in the binary format, created once. Serialize writes it
		/// ahead of the data when writeCLSID is true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(new byte[] { 0xdd, 0xc5, 0x79, 0xe9, 0x1c, 0x0c, 0x3c, 0x47, 0x90, 0x89, 0x7e, 0x29, 0x4b, 0x88, 0x84, 0xe2 });
	
		/// <summary>
		/// Reads the base class's data first, then exactly 21 values in the same order Serialize
		/// writes them. The stream carries no field names, so adding, removing or reordering a
		/// field has to be done identically in both methods, or every later value is read into the
		/// wrong field.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// The as-cast leaves the field null if the stored object is of another type, rather
			// than throwing.
			_date = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
			_zone = BinaryUtil.ReadSpatialReference(reader);
			// The second argument true matches the field's initializer.
			_isPrimaryZone = BinaryUtil.ReadVariantBool(reader, true);
			_gMAngle = BinaryUtil.ReadCIMObject(reader) as CIMDeclination;
			_gridConvergence = BinaryUtil.ReadCIMObject(reader) as CIMDeclination;
			_directionalNotes = BinaryUtil.ReadVariantBool(reader, true);
			_leadingZero = BinaryUtil.ReadVariantBool(reader, true);
			_roundGMAngle = BinaryUtil.ReadVariantBool(reader, true);
			_roundMils = BinaryUtil.ReadVariantBool(reader, true);
			_autoUpdate = BinaryUtil.ReadVariantBool(reader, true);
			_largeSize = BinaryUtil.ReadVariantBool(reader, true);
			_textSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_lineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_trueNorthMarkerSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_magneticNorthNegativeSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_magneticNorthPositiveSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_magneticNorthZeroSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_declinationArcSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// Casts the stored Int32 to the enum with no range check, so any stored integer is
			// accepted as-is.
			_productSpecification = (MapProductSpecType)reader.ReadInt32();
			_drawToSpecification = BinaryUtil.ReadVariantBool(reader, true);
			// Read as a plain Int32, mirroring the writer.Write call that writes it.
			_dateInterval = reader.ReadInt32();
		}

		/// <summary>
		/// When writeCLSID is true, this type's identifier comes first, then the base class's data,
		/// then this class's 21 values. The base is called with false, so only one identifier is
		/// written at the front, the one for this most-derived type.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// When this is false, the base data is the first thing written, with no identifier in
			// front of it.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The base data must be written here, before this class's fields, because Deserialize
			// reads the base before anything else.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_date, writer);
			BinaryUtil.WriteSpatialReference(_zone, writer);
			// Each flag goes through the variant-bool writer, the counterpart of ReadVariantBool
			// in Deserialize.
			BinaryUtil.WriteVariantBool(_isPrimaryZone, writer);
			BinaryUtil.WriteCIMObject(_gMAngle, writer);
			BinaryUtil.WriteCIMObject(_gridConvergence, writer);
			BinaryUtil.WriteVariantBool(_directionalNotes, writer);
			BinaryUtil.WriteVariantBool(_leadingZero, writer);
			BinaryUtil.WriteVariantBool(_roundGMAngle, writer);
			BinaryUtil.WriteVariantBool(_roundMils, writer);
			BinaryUtil.WriteVariantBool(_autoUpdate, writer);
			BinaryUtil.WriteVariantBool(_largeSize, writer);
			BinaryUtil.WriteCIMObject(_textSymbol, writer);
			BinaryUtil.WriteCIMObject(_lineSymbol, writer);
			BinaryUtil.WriteCIMObject(_trueNorthMarkerSymbol, writer);
			BinaryUtil.WriteCIMObject(_magneticNorthNegativeSymbol, writer);
			BinaryUtil.WriteCIMObject(_magneticNorthPositiveSymbol, writer);
			BinaryUtil.WriteCIMObject(_magneticNorthZeroSymbol, writer);
			BinaryUtil.WriteCIMObject(_declinationArcSymbol, writer);
			// Convert.ToInt32 writes the enum's numeric value, which Deserialize reads back with
			// ReadInt32 and casts.
			writer.Write(System.Convert.ToInt32(_productSpecification));
			BinaryUtil.WriteVariantBool(_drawToSpecification, writer);
			// The last value in this class's block, read back by the final ReadInt32 in
			// Deserialize.
			writer.Write(_dateInterval);
		}

		#endregion
	}
}
