/*
 * Holds the settings of a profile graph chart series and saves or restores them as XML, JSON or a
 * binary stream. Each public property stores its value and raises a change notification named
 * after the matching XML element constant. Every read and write override first hands off to the
 * CIMChartSeries base, so the base's members come before this class's own in each format. The
 * binary reader and writer carry no member names, so they depend on both walking the fields in the
 * same fixed order.
 */
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using Unit = ArcGIS.Core.Geometry.Unit;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Adds profile-specific members to CIMChartSeries; every override below calls the base, so a
	/// change to the base's format affects this class's records too.
	/// </summary>
	public class CIMChartProfileGraphSeries : CIMChartSeries
	{
		#region Constructors
		/// <summary>
		/// Leaves each field at its initializer: both ShowLoS flags true, both chaining tolerances
		/// 0.001, and the rest at type defaults (null references, false, 0 and the zero value of
		/// each enum).
		/// </summary>
		public CIMChartProfileGraphSeries() :base()
		{
		}
		#endregion

		#region Fields
		private CIMChartLineSymbolProperties _lineSymbolProperties;
		private CIMChartMarkerSymbolProperties _markerSymbolProperties;
		private Unit _horizontalUnit;
		private Unit _verticalUnit;
		private ProfileGraphVariableInYAxis _variableInYAxis1;
		private ProfileGraphLineSeriesType _lineSeriesType;
		private bool _trackCursor;
		/// <summary>
		/// Starts at 0, the same value Serialize passes as this member's JSON default.
		/// </summary>
		private double _verticalExaggeration;
		/// <summary>
		/// The initial true here matches the default argument given for this member in the JSON
		/// Serialize; keep the two in step if either changes.
		/// </summary>
		private bool _showLoSPoints = true;
		private bool _showLoSConnectingLine = true;
		private bool _chain;
		/// <summary>
		/// The 0.001 initializer matches the default passed for both chaining tolerances in the
		/// JSON Serialize.
		/// </summary>
		private double _chainingTolerance = 0.001;
		private double _chainingToleranceZ = 0.001;
		/// <summary>
		/// Null until set or read; the setter stores the caller's array reference as it is.
		/// </summary>
		private string[] _profileGraphFields;
		private bool _flipDirection;
		#endregion

		#region Properties
		/// <summary>
		/// Each setter raises the notification on every assignment, even when the new value equals
		/// the old one, and passes the XML element name as the property name.
		/// </summary>
		public CIMChartLineSymbolProperties LineSymbolProperties
		{
			get { return _lineSymbolProperties; }
			set
			{
				_lineSymbolProperties = value;
				RaisePropertyChanged(_xml_element_LineSymbolProperties);
			}
		}
		public CIMChartMarkerSymbolProperties MarkerSymbolProperties
		{
			get { return _markerSymbolProperties; }
			set
			{
				_markerSymbolProperties = value;
				RaisePropertyChanged(_xml_element_MarkerSymbolProperties);
			}
		}
		public Unit HorizontalUnit
		{
			get { return _horizontalUnit; }
			set
			{
				_horizontalUnit = value;
				RaisePropertyChanged(_xml_element_HorizontalUnit);
			}
		}
		public Unit VerticalUnit
		{
			get { return _verticalUnit; }
			set
			{
				_verticalUnit = value;
				RaisePropertyChanged(_xml_element_VerticalUnit);
			}
		}
		public ProfileGraphVariableInYAxis VariableInYAxis1
		{
			get { return _variableInYAxis1; }
			set
			{
				_variableInYAxis1 = value;
				RaisePropertyChanged(_xml_element_VariableInYAxis1);
			}
		}
		public ProfileGraphLineSeriesType LineSeriesType
		{
			get { return _lineSeriesType; }
			set
			{
				_lineSeriesType = value;
				RaisePropertyChanged(_xml_element_LineSeriesType);
			}
		}
		public bool TrackCursor
		{
			get { return _trackCursor; }
			set
			{
				_trackCursor = value;
				RaisePropertyChanged(_xml_element_TrackCursor);
			}
		}
		public double VerticalExaggeration
		{
			get { return _verticalExaggeration; }
			set
			{
				_verticalExaggeration = value;
				RaisePropertyChanged(_xml_element_VerticalExaggeration);
			}
		}
		public bool ShowLoSPoints
		{
			get { return _showLoSPoints; }
			set
			{
				_showLoSPoints = value;
				RaisePropertyChanged(_xml_element_ShowLoSPoints);
			}
		}
		public bool ShowLoSConnectingLine
		{
			get { return _showLoSConnectingLine; }
			set
			{
				_showLoSConnectingLine = value;
				RaisePropertyChanged(_xml_element_ShowLoSConnectingLine);
			}
		}
		public bool Chain
		{
			get { return _chain; }
			set
			{
				_chain = value;
				RaisePropertyChanged(_xml_element_Chain);
			}
		}
		public double ChainingTolerance
		{
			get { return _chainingTolerance; }
			set
			{
				_chainingTolerance = value;
				RaisePropertyChanged(_xml_element_ChainingTolerance);
			}
		}
		public double ChainingToleranceZ
		{
			get { return _chainingToleranceZ; }
			set
			{
				_chainingToleranceZ = value;
				RaisePropertyChanged(_xml_element_ChainingToleranceZ);
			}
		}
		/// <summary>
		/// Only replacing the whole array raises a notification; changing elements of the current
		/// array in place runs no setter and so raises none.
		/// </summary>
		public string[] ProfileGraphFields
		{
			get { return _profileGraphFields; }
			set
			{
				_profileGraphFields = value;
				RaisePropertyChanged(_xml_element_ProfileGraphFields);
			}
		}
		public bool FlipDirection
		{
			get { return _flipDirection; }
			set
			{
				_flipDirection = value;
				RaisePropertyChanged(_xml_element_FlipDirection);
			}
		}
		#endregion

		#region Read/Write XML Elements

		/// <summary>
		/// These names serve both as XML element tags and as the names passed to
		/// RaisePropertyChanged, so renaming one changes the XML format and the notified property
		/// name together.
		/// </summary>
		private const string _xml_element_LineSymbolProperties = @"LineSymbolProperties";
		private const string _xml_element_MarkerSymbolProperties = @"MarkerSymbolProperties";
		private const string _xml_element_HorizontalUnit = @"HorizontalUnit";
		private const string _xml_element_VerticalUnit = @"VerticalUnit";
		private const string _xml_element_VariableInYAxis1 = @"VariableInYAxis1";
		private const string _xml_element_LineSeriesType = @"LineSeriesType";
		private const string _xml_element_TrackCursor = @"TrackCursor";
		private const string _xml_element_VerticalExaggeration = @"VerticalExaggeration";
		private const string _xml_element_ShowLoSPoints = @"ShowLoSPoints";
		private const string _xml_element_ShowLoSConnectingLine = @"ShowLoSConnectingLine";
		private const string _xml_element_Chain = @"Chain";
		private const string _xml_element_ChainingTolerance = @"ChainingTolerance";
		private const string _xml_element_ChainingToleranceZ = @"ChainingToleranceZ";
		private const string _xml_element_ProfileGraphFields = @"ProfileGraphFields";
		private const string _xml_element_FlipDirection = @"FlipDirection";

		/// <summary>
		/// Called with the reader positioned on one element; returns true if the base or this class
		/// consumed it, and false so the caller can deal with an unknown name. Matching is an
		/// exact, case-sensitive comparison on reader.Name, and values go straight into fields, so
		/// loading raises no change notifications.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base names are tried first, so if the base knew an element with one of the names
			// below, the base would take it and this class's branch would never run.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_LineSymbolProperties)
			{
				_lineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>();
				return true;
			}

			if (reader.Name == _xml_element_MarkerSymbolProperties)
			{
				_markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>();
				return true;
			}

			if (reader.Name == _xml_element_HorizontalUnit)
			{
				// Units go through the geometry element reader rather than the CIM reader,
				// matching WriteGeometryElement in WriteXmlElements.
				_horizontalUnit = reader.ReadGeometryElement<Unit>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalUnit)
			{
				_verticalUnit = reader.ReadGeometryElement<Unit>();
				return true;
			}

			if (reader.Name == _xml_element_VariableInYAxis1)
			{
				_variableInYAxis1 = reader.ReadBasicElement<ProfileGraphVariableInYAxis>();
				return true;
			}

			if (reader.Name == _xml_element_LineSeriesType)
			{
				_lineSeriesType = reader.ReadBasicElement<ProfileGraphLineSeriesType>();
				return true;
			}

			if (reader.Name == _xml_element_TrackCursor)
			{
				_trackCursor = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalExaggeration)
			{
				_verticalExaggeration = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ShowLoSPoints)
			{
				_showLoSPoints = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ShowLoSConnectingLine)
			{
				_showLoSConnectingLine = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Chain)
			{
				_chain = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ChainingTolerance)
			{
				_chainingTolerance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ChainingToleranceZ)
			{
				_chainingToleranceZ = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ProfileGraphFields)
			{
				// Read as a simple array of strings, the counterpart of WriteArrayElement<string>
				// below.
				_profileGraphFields = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_FlipDirection)
			{
				_flipDirection = reader.ReadBasicElement<bool>();
				return true;
			}

			// An unrecognized name is left to the caller rather than raising an error here.
			return false;
		}


		/// <summary>
		/// Writes the base's elements first, then this class's in fixed order; the same false third
		/// argument is passed for every element.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_LineSymbolProperties, _lineSymbolProperties, false);
			writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties, false);
			writer.WriteGeometryElement(_xml_element_HorizontalUnit, _horizontalUnit, false);
			writer.WriteGeometryElement(_xml_element_VerticalUnit, _verticalUnit, false);
			writer.WriteElement<ProfileGraphVariableInYAxis>(_xml_element_VariableInYAxis1, _variableInYAxis1, false);
			writer.WriteElement<ProfileGraphLineSeriesType>(_xml_element_LineSeriesType, _lineSeriesType, false);
			writer.WriteElement(_xml_element_TrackCursor, _trackCursor, false);
			writer.WriteElement(_xml_element_VerticalExaggeration, _verticalExaggeration, false);
			writer.WriteElement(_xml_element_ShowLoSPoints, _showLoSPoints, false);
			writer.WriteElement(_xml_element_ShowLoSConnectingLine, _showLoSConnectingLine, false);
			writer.WriteElement(_xml_element_Chain, _chain, false);
			writer.WriteElement(_xml_element_ChainingTolerance, _chainingTolerance, false);
			writer.WriteElement(_xml_element_ChainingToleranceZ, _chainingToleranceZ, false);
			writer.WriteArrayElement<string>(_xml_element_ProfileGraphFields, _profileGraphFields, false);
			writer.WriteElement(_xml_element_FlipDirection, _flipDirection, false);

		}
		#endregion
		#region Read/Write JSON Properties

		/// <summary>
		/// Writes the base's properties first; JSON names are the camel-case constants declared
		/// after Deserialize.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_lineSymbolProperties, _lineSymbolProperties, settings);
			jObject.AddCIMObjectProperty(_json_property_markerSymbolProperties, _markerSymbolProperties, settings);
			jObject.AddExternalObjectProperty(_json_property_horizontalUnit, _horizontalUnit, settings);
			jObject.AddExternalObjectProperty(_json_property_verticalUnit, _verticalUnit, settings);
			// Enums are written as their member names via ToString, so renaming an enum member
			// changes the stored JSON; Deserialize reads them back with TrySetEnumMember.
			jObject[_json_property_variableInYAxis1] = _variableInYAxis1.ToString();
			jObject[_json_property_lineSeriesType] = _lineSeriesType.ToString();
			jObject.AddValueProperty(_json_property_trackCursor, _trackCursor, false, settings);
			// Each value call passes the field's initial value as its default: 0 here, true for
			// both ShowLoS flags, 0.001 for both tolerances and false for the other booleans.
			jObject.AddValueProperty(_json_property_verticalExaggeration, _verticalExaggeration, 0, settings);
			jObject.AddValueProperty(_json_property_showLoSPoints, _showLoSPoints, true, settings);
			jObject.AddValueProperty(_json_property_showLoSConnectingLine, _showLoSConnectingLine, true, settings);
			jObject.AddValueProperty(_json_property_chain, _chain, false, settings);
			jObject.AddValueProperty(_json_property_chainingTolerance, _chainingTolerance, 0.001, settings);
			jObject.AddValueProperty(_json_property_chainingToleranceZ, _chainingToleranceZ, 0.001, settings);
			// Unlike the calls around it, the array helper takes no settings argument.
			jObject.AddSimpleArrayProperty(_json_property_profileGraphFields, _profileGraphFields);
			jObject.AddValueProperty(_json_property_flipDirection, _flipDirection, false, settings);

		}

		/// <summary>
		/// Each member is passed by ref to a TrySet helper, which writes into the field itself
		/// rather than through the property setter, so no change notifications fire while loading.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_lineSymbolProperties, ref _lineSymbolProperties, settings);
			jObject.TrySetCIMObjectMember(_json_property_markerSymbolProperties, ref _markerSymbolProperties, settings);
			jObject.TrySetExternalObjectMember(_json_property_horizontalUnit, ref _horizontalUnit);
			jObject.TrySetExternalObjectMember(_json_property_verticalUnit, ref _verticalUnit);
			jObject.TrySetEnumMember<ProfileGraphVariableInYAxis>(_json_property_variableInYAxis1, ref _variableInYAxis1);
			jObject.TrySetEnumMember<ProfileGraphLineSeriesType>(_json_property_lineSeriesType, ref _lineSeriesType);
			jObject.TrySetSimpleMember(_json_property_trackCursor, ref _trackCursor);
			jObject.TrySetSimpleMember(_json_property_verticalExaggeration, ref _verticalExaggeration);
			jObject.TrySetSimpleMember(_json_property_showLoSPoints, ref _showLoSPoints);
			jObject.TrySetSimpleMember(_json_property_showLoSConnectingLine, ref _showLoSConnectingLine);
			jObject.TrySetSimpleMember(_json_property_chain, ref _chain);
			jObject.TrySetSimpleMember(_json_property_chainingTolerance, ref _chainingTolerance);
			jObject.TrySetSimpleMember(_json_property_chainingToleranceZ, ref _chainingToleranceZ);
			jObject.TrySetSimpleArrayMember(_json_property_profileGraphFields, ref _profileGraphFields);
			jObject.TrySetSimpleMember(_json_property_flipDirection, ref _flipDirection);

		}

		private const string _json_property_lineSymbolProperties = @"lineSymbolProperties";
		private const string _json_property_markerSymbolProperties = @"markerSymbolProperties";
		private const string _json_property_horizontalUnit = @"horizontalUnit";
		private const string _json_property_verticalUnit = @"verticalUnit";
		private const string _json_property_variableInYAxis1 = @"variableInYAxis1";
		private const string _json_property_lineSeriesType = @"lineSeriesType";
		private const string _json_property_trackCursor = @"trackCursor";
		private const string _json_property_verticalExaggeration = @"verticalExaggeration";
		private const string _json_property_showLoSPoints = @"showLoSPoints";
		private const string _json_property_showLoSConnectingLine = @"showLoSConnectingLine";
		private const string _json_property_chain = @"chain";
		private const string _json_property_chainingTolerance = @"chainingTolerance";
		private const string _json_property_chainingToleranceZ = @"chainingToleranceZ";
		private const string _json_property_profileGraphFields = @"profileGraphFields";
		private const string _json_property_flipDirection = @"flipDirection";

		/// <summary>
		/// Static entry point that parses a JSON string into a new instance; settings may be left
		/// null.
		/// </summary>
		public static CIMChartProfileGraphSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartProfileGraphSeries>(json, settings);
		}

		/// <summary>
		/// Produces the JSON text for this instance through JsonUtils, which leads to the Serialize
		/// override above.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a CIMChartProfileGraphSeries built by ProJsonUtils.Clone from this instance.
		/// </summary>
		public CIMChartProfileGraphSeries Clone()
		{
			return ProJsonUtils.Clone<CIMChartProfileGraphSeries>(this);
		}
		#endregion

		#region Read/Write Binary
		/// <summary>
		/// Reads in exactly the order Serialize writes, after the base has read its share; since no
		/// names are stored, any reorder, insertion or removal in one method must be mirrored in
		/// the other or every later value is read from the wrong bytes.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The as casts give null, not an exception, when the object read is of another type.
			_lineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
			_markerSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartMarkerSymbolProperties;
			// Units are filled through ref, the counterpart of WriteUnit in Serialize.
			BinaryUtil.ReadUnit<Unit>(ref _horizontalUnit, reader);
			BinaryUtil.ReadUnit<Unit>(ref _verticalUnit, reader);
			// Enums are stored as Int32; the cast accepts any integer, whether or not the enum
			// defines it.
			_variableInYAxis1 = (ProfileGraphVariableInYAxis)reader.ReadInt32();
			_lineSeriesType = (ProfileGraphLineSeriesType)reader.ReadInt32();
			// Every boolean is read with the same true argument, paired with WriteVariantBool on
			// the writing side.
			_trackCursor = BinaryUtil.ReadVariantBool(reader, true);
			_verticalExaggeration = reader.ReadDouble();
			_showLoSPoints = BinaryUtil.ReadVariantBool(reader, true);
			_showLoSConnectingLine = BinaryUtil.ReadVariantBool(reader, true);
			_chain = BinaryUtil.ReadVariantBool(reader, true);
			_chainingTolerance = reader.ReadDouble();
			_chainingToleranceZ = reader.ReadDouble();
			// Paired with WriteSimpleArray in Serialize.
			_profileGraphFields = BinaryUtil.ReadStringArray(reader);
			_flipDirection = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Writes this type's CLSID first when writeCLSID is true, then passes false to the base so
		/// that no second identifier is asked of it before the base's data.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
					BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_lineSymbolProperties, writer);
			BinaryUtil.WriteCIMObject(_markerSymbolProperties, writer);
			BinaryUtil.WriteUnit(_horizontalUnit, writer);
			BinaryUtil.WriteUnit(_verticalUnit, writer);
			// Convert.ToInt32 yields the enum's underlying integer, the value read back by
			// ReadInt32 and cast in Deserialize.
			writer.Write(Convert.ToInt32(_variableInYAxis1));
			writer.Write(Convert.ToInt32(_lineSeriesType));
			BinaryUtil.WriteVariantBool(_trackCursor, writer);
			// Doubles are written raw with BinaryWriter.Write, read back with ReadDouble in the
			// same position.
			writer.Write(_verticalExaggeration);
			BinaryUtil.WriteVariantBool(_showLoSPoints, writer);
			BinaryUtil.WriteVariantBool(_showLoSConnectingLine, writer);
			BinaryUtil.WriteVariantBool(_chain, writer);
			writer.Write(_chainingTolerance);
			writer.Write(_chainingToleranceZ);
			BinaryUtil.WriteSimpleArray(_profileGraphFields, writer);
			BinaryUtil.WriteVariantBool(_flipDirection, writer);

		}

		/// <summary>
		/// Fixed GUID that Serialize writes ahead of the record when writeCLSID is true; changing
		/// it changes every binary record this class writes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(@"ae7dd671-46ee-45f3-bdcd-ff6dc2040748");


		#endregion
	}
}
