/*
 * Holds the settings for a data-clock chart series: time units for wedges and rings, null
 * handling, a no-data color, classification breaks with their colors, a color ramp and wedge label
 * options. Each property setter stores its value and then raises a change notification keyed by
 * the XML element name. The same fields are read and written in three formats: XML elements
 * matched by name, a JSON object, and a binary stream. In each format the base class handles its
 * own fields first. In the binary format, Deserialize and Serialize must visit the fields in
 * exactly the same order.
 */
using System;
using System.Xml;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;

using System.IO;
using System.Linq.Expressions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;



namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIM Chart DataClock Series implementation 
	/// </summary>
	public partial class CIMChartDataClockSeries : CIMChartSeries
	{
		#region Constants

		/// <summary>
		/// XML element names. The setters also pass them to RaisePropertyChanged, so renaming one
		/// changes both the serialized element name and the notification key.
		/// </summary>
		private const string _xml_element_WedgeTimeUnits = "WedgeTimeUnits";
		private const string _xml_element_RingTimeUnits = "RingTimeUnits";
		private const string _xml_element_TrimIncompleteTimeInterval = "TrimIncompleteTimeInterval";
		private const string _xml_element_NullPolicy = "NullPolicy";
		private const string _xml_element_NoDataColor = "NoDataColor";
		private const string _xml_element_ClassificationMethod = "ClassificationMethod";
		private const string _xml_element_BreaksCount = "BreaksCount";
		private const string _xml_element_MinimumBreak = "MinimumBreak";
		private const string _xml_element_Breaks = "Breaks";
		private const string _xml_element_BreakColors = "BreakColors";
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_ShowWedgeLabel = "ShowWedgeLabel";
		private const string _xml_element_WedgeLabelText = "WedgeLabelText";

		/// <summary>
		/// JSON property names, used only by the JSON Serialize and Deserialize overrides. They are
		/// kept apart from the XML names, so renaming a property means editing both sets.
		/// </summary>
		private const string _json_property_wedgeTimeUnits = "wedgeTimeUnits";
		private const string _json_property_ringTimeUnits = "ringTimeUnits";
		private const string _json_property_trimIncompleteTimeInterval = "trimIncompleteTimeInterval";
		private const string _json_property_nullPolicy = "nullPolicy";
		private const string _json_property_noDataColor = "noDataColor";
		private const string _json_property_classificationMethod = "classificationMethod";
		private const string _json_property_breaksCount = "breaksCount";
		private const string _json_property_minimumBreak = "minimumBreak";
		private const string _json_property_breaks = "breaks";
		private const string _json_property_breakColors = "breakColors";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_showWedgeLabel = "showWedgeLabel";
		private const string _json_property_wedgeLabelText = "wedgeLabelText";
		#endregion

		#region Fields

		private esriTimeUnits _wedgeTimeUnits;
		private esriTimeUnits _ringTimeUnits;
		private bool _trimIncompleteTimeInterval;
		private ChartNullPolicy _nullPolicy;
		private CIMColor _noDataColor;
		/// <summary>
		/// A new instance starts with GeometricalInterval. A binary read always overwrites it, and
		/// an XML read overwrites it when the element is present.
		/// </summary>
		private ClassificationMethod _classificationMethod = ClassificationMethod.GeometricalInterval;
		private int _breaksCount;
		private double _minimumBreak;
		/// <summary>
		/// Breaks and BreakColors are independent arrays. Nothing in this class keeps their lengths
		/// equal to each other or to BreaksCount.
		/// </summary>
		private double[] _breaks;
		private CIMColor[] _breakColors;
		private CIMColorRamp _colorRamp;
		/// <summary>
		/// Starts as true. This matches the default passed for showWedgeLabel in the JSON Serialize
		/// method.
		/// </summary>
		private bool _showWedgeLabel = true;
		private CIMChartTextProperties _wedgeLabelText;

		#endregion

		#region Properties

		/// <summary>
		/// The wedge time window's interval size
		/// </summary>
		public esriTimeUnits WedgeTimeUnits
		{
			// The getter returns the stored value unchanged.
			get { return _wedgeTimeUnits; }
			set
			{
				// The notification is raised on every assignment, even when the new value equals
				// the old one.
				_wedgeTimeUnits = value;
				RaisePropertyChanged(_xml_element_WedgeTimeUnits);
			}
		}

		/// <summary>
		/// The ring time window's interval size
		/// </summary>
		public esriTimeUnits RingTimeUnits
		{
			get { return _ringTimeUnits; }
			set
			{
				_ringTimeUnits = value;
				RaisePropertyChanged(_xml_element_RingTimeUnits);
			}
		}

		/// <summary>
		/// Boolean determining if time interval should be trimmed
		/// </summary>
		public bool TrimIncompleteTimeInterval
		{
			get { return _trimIncompleteTimeInterval; }
			set
			{
				_trimIncompleteTimeInterval = value;
				RaisePropertyChanged(_xml_element_TrimIncompleteTimeInterval);
			}
		}

		/// <summary>
		/// How nulls are interpreted.
		/// </summary>
		public ChartNullPolicy NullPolicy
		{
			get { return _nullPolicy; }
			set
			{
				_nullPolicy = value;
				RaisePropertyChanged(_xml_element_NullPolicy);
			}
		}

		/// <summary>
		/// The no data color.
		/// </summary>
		public CIMColor NoDataColor
		{
			get { return _noDataColor; }
			set
			{
				_noDataColor = value;
				RaisePropertyChanged(_xml_element_NoDataColor);
			}
		}

		/// <summary>
		///  How the series colors are classified.
		/// </summary>
		public ClassificationMethod ClassificationMethod
		{
			get { return _classificationMethod; }
			set
			{
				_classificationMethod = value;
				RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}

		/// <summary>
		/// The breaks count to be used by the given classification method.
		/// </summary>
		public int BreaksCount
		{
			get { return _breaksCount; }
			set
			{
				_breaksCount = value;
				RaisePropertyChanged(_xml_element_BreaksCount);
			}
		}

		/// <summary>
		/// The series minimum break value used by the given classification method.Only used if the classificationMethod is geometricalInterval or equalInterval. Only used when the chart is calculating breaks. Not used if series breaks are specified.
		/// </summary>
		public double MinimumBreak
		{
			get { return _minimumBreak; }
			set
			{
				_minimumBreak = value;
				RaisePropertyChanged(_xml_element_MinimumBreak);
			}
		}

		/// <summary>
		/// The calculated series breaks. NaN if no calcuations were performed.
		/// </summary>
		public double[] Breaks
		{
			// The getter returns the array itself. A caller who changes its elements alters the
			// series without any property-changed notification.
			get { return _breaks; }
			set
			{
				_breaks = value;
				RaisePropertyChanged(_xml_element_Breaks);
			}
		}

		/// <summary>
		/// The colors for each corresponding break. 
		/// </summary>
		public CIMColor[] BreakColors
		{
			get { return _breakColors; }
			set
			{
				_breakColors = value;
				RaisePropertyChanged(_xml_element_BreakColors);
			}
		}

		/// <summary>
		/// The series color ramp.
		/// </summary>
		public CIMColorRamp ColorRamp
		{
			get { return _colorRamp; }
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		/// <summary>
		/// A bool determining if the wedge pie chart data-clock should have a wedge label showing.
		/// </summary>
		public bool ShowWedgeLabel
		{
			get { return _showWedgeLabel; }
			set
			{
				_showWedgeLabel = value;
				RaisePropertyChanged(_xml_element_ShowWedgeLabel);
			}
		}

		/// <summary>
		/// The wdege label is a bit of text that sits at the end of the clock ring, at the maximum extent of the labels.
		/// </summary>
		public CIMChartTextProperties WedgeLabelText
		{
			get { return _wedgeLabelText; }
			set
			{
				_wedgeLabelText = value;
				RaisePropertyChanged(_xml_element_WedgeLabelText);
			}
		}

		#endregion

		#region De/Serialization

		/// <inheritdoc/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element. An element name it recognizes
			// never reaches the switch below.
			if (base.ReadXmlElement(reader))
				return true;

			// Elements are matched by name, so the order they are written in is not what ties an
			// element to its field.
			switch (reader.Name)
			{
				case _xml_element_WedgeTimeUnits:
					_wedgeTimeUnits = reader.ReadBasicElement<esriTimeUnits>();
					break;
				case _xml_element_RingTimeUnits:
					_ringTimeUnits = reader.ReadBasicElement<esriTimeUnits>();
					break;
				case _xml_element_TrimIncompleteTimeInterval:
					_trimIncompleteTimeInterval = reader.ReadBasicElement<bool>();
					break;
				case _xml_element_NullPolicy:
					_nullPolicy = reader.ReadBasicElement<ChartNullPolicy>();
					break;
				case _xml_element_NoDataColor:
					_noDataColor = reader.ReadCIMElement<CIMColor>();
					break;
				case _xml_element_ClassificationMethod:
					_classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
					break;
				case _xml_element_BreaksCount:
					_breaksCount = reader.ReadBasicElement<int>();
					break;
				case _xml_element_MinimumBreak:
					_minimumBreak = reader.ReadBasicElement<double>();
					break;
				case _xml_element_Breaks:
					// Breaks is a plain double array. BreakColors and ColorRamp below are read as
					// CIM objects through the object readers.
					_breaks = reader.ReadCIMSimpleArrayElement<double>();
					break;
				case _xml_element_BreakColors:
					_breakColors = reader.ReadCIMArrayElement<CIMColor>();
					break;
				case _xml_element_ColorRamp:
					_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
					break;
				case _xml_element_ShowWedgeLabel:
					_showWedgeLabel = reader.ReadBasicElement<bool>();
					break;
				case _xml_element_WedgeLabelText:
					_wedgeLabelText = reader.ReadCIMElement<CIMChartTextProperties>();
					break;
				default:
					// Returning false tells the caller that neither this class nor its base
					// consumed the element.
					return false;
			}

			return true;
		}

		/// <inheritdoc/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written before this class's elements. The remaining calls emit one
			// element per field in the order shown.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_WedgeTimeUnits, _wedgeTimeUnits);
			writer.WriteElement(_xml_element_RingTimeUnits, _ringTimeUnits);
			writer.WriteElement(_xml_element_TrimIncompleteTimeInterval, _trimIncompleteTimeInterval);
			writer.WriteElement(_xml_element_NullPolicy, _nullPolicy);
			writer.WriteElement(_xml_element_NoDataColor, _noDataColor);
			writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);
			writer.WriteElement(_xml_element_BreaksCount, _breaksCount);
			writer.WriteElement(_xml_element_MinimumBreak, _minimumBreak);
			writer.WriteArrayElement(_xml_element_Breaks, _breaks);
			writer.WriteArrayElement(_xml_element_BreakColors, _breakColors);
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
			writer.WriteElement(_xml_element_ShowWedgeLabel, _showWedgeLabel);
			writer.WriteElement(_xml_element_WedgeLabelText, _wedgeLabelText);

		}

		/// <inheritdoc/>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Enums are always written as their name strings. Value fields, by contrast, go
			// through AddValueProperty together with a default value.
			jObject[_json_property_wedgeTimeUnits] = _wedgeTimeUnits.ToString();
			jObject[_json_property_ringTimeUnits] = _ringTimeUnits.ToString();
			// The third argument, false, is the same as the field's initial value. Likewise 0, 0.0
			// and true below match the defaults of their fields.
			jObject.AddValueProperty(_json_property_trimIncompleteTimeInterval, _trimIncompleteTimeInterval, false, settings);
			jObject[_json_property_nullPolicy] = _nullPolicy.ToString();
			jObject.AddCIMObjectProperty(_json_property_noDataColor, _noDataColor, settings);
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
			jObject.AddValueProperty(_json_property_breaksCount, _breaksCount, 0, settings);
			jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, 0.0, settings);
			jObject.AddSimpleArrayProperty(_json_property_breaks, _breaks);
			jObject.AddCIMObjectArrayProperty(_json_property_breakColors, _breakColors, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			jObject.AddValueProperty(_json_property_showWedgeLabel, _showWedgeLabel, true, settings);
			jObject.AddCIMObjectProperty(_json_property_wedgeLabelText, _wedgeLabelText, settings);
		}

		/// <inheritdoc/>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetEnumMember(_json_property_wedgeTimeUnits, ref _wedgeTimeUnits);
			jObject.TrySetEnumMember(_json_property_ringTimeUnits, ref _ringTimeUnits);
			jObject.TrySetSimpleMember(_json_property_trimIncompleteTimeInterval, ref _trimIncompleteTimeInterval);
			jObject.TrySetEnumMember(_json_property_nullPolicy, ref _nullPolicy);
			// The no-data color is assigned straight from the helper's return value rather than
			// through a ref argument like the other members. Whatever the helper returns replaces
			// the field.
			this._noDataColor = jObject.TryGetCIMColorMember(_json_property_noDataColor, settings);
			jObject.TrySetEnumMember(_json_property_classificationMethod, ref _classificationMethod);
			jObject.TrySetSimpleMember(_json_property_breaksCount, ref _breaksCount);
			jObject.TrySetSimpleMember(_json_property_minimumBreak, ref _minimumBreak);
			jObject.TrySetSimpleArrayMember(_json_property_breaks, ref _breaks);
			jObject.TrySetCIMObjectArrayMember(_json_property_breakColors, ref _breakColors, settings);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetSimpleMember(_json_property_showWedgeLabel, ref _showWedgeLabel);
			jObject.TrySetCIMObjectMember(_json_property_wedgeLabelText, ref _wedgeLabelText, settings);
		}

		/// <summary>
		/// Converts the specified JSON to a <see cref="CIMChartDataClockSeries"/> instance.
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The json deserialization settings.</param>
		public static CIMChartDataClockSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Delegates to the shared JSON helper, which builds the instance typed as this class.
			return JsonUtils.FromJson<CIMChartDataClockSeries>(json, settings);
		}

		/// <summary>
		/// Converts this <see cref="CIMChartDataClockSeries"/> instance to an equivalent JSON string.
		/// </summary>
		/// <param name="settings">The json serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep clone of this instance.
		/// </summary>
		public new CIMChartDataClockSeries Clone()
		{
			// The new modifier hides the base Clone so callers receive this derived type. The copy
			// itself is done by the generic Clone helper.
			return this.Clone<CIMChartDataClockSeries>();
		}

		#endregion

		#region CLSID

		/// <summary>
		/// Type identifier GUID. Serialize writes it ahead of the fields when writeCLSID is true.
		/// </summary>
		internal static readonly Guid CLSID = new Guid(0x022FA7BC, 0xC07B, 0x4137, 0xB8, 0xE0, 0x9D, 0x3B, 0x1D, 0x6E, 0x15, 0x54);

		#endregion

		#region Binary De/Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			// Deserialize does not read the GUID, so the stream must already be positioned at the
			// base fields. Fields are then read in the same order Serialize writes them. Any field
			// added, removed or reordered must be changed the same way in both methods.
			base.Deserialize(reader);

			// Each enum is read as a 4-byte integer and cast. The cast does no range check, so an
			// unknown number becomes an undefined enum value rather than an error.
			_wedgeTimeUnits = (esriTimeUnits)reader.ReadInt32();
			_ringTimeUnits = (esriTimeUnits)reader.ReadInt32();
			_trimIncompleteTimeInterval = BinaryUtil.ReadVariantBool(reader, true);
			_nullPolicy = (ChartNullPolicy)reader.ReadInt32();
			// The as cast yields null instead of throwing if the object read is of a different
			// type.
			this._noDataColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_classificationMethod = (ClassificationMethod)reader.ReadInt32();
			_breaksCount = reader.ReadInt32();
			_minimumBreak = reader.ReadDouble();
			// The double array is read with the reader that corresponds to WriteSimpleArray in
			// Serialize.
			_breaks = BinaryUtil.ReadDoubleArray(reader);
			// The colors array is filled through a ref argument instead of being assigned from a
			// return value.
			BinaryUtil.ReadCIMObjectArray(ref _breakColors, reader);
			this._colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			_showWedgeLabel = BinaryUtil.ReadVariantBool(reader, true);
			// The wedge label text is read last, matching the final write in Serialize.
			this._wedgeLabelText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes a GUID, so the stream carries this type's identifier
			// once, followed by all the fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false stops the base from writing its own CLSID in front of its fields.
			base.Serialize(writer, false);

			// Convert.ToInt32 writes each enum's numeric value as 4 bytes. This matches the
			// ReadInt32 and cast in Deserialize.
			writer.Write(Convert.ToInt32(_wedgeTimeUnits));
			writer.Write(Convert.ToInt32(_ringTimeUnits));
			BinaryUtil.WriteVariantBool(_trimIncompleteTimeInterval, writer);
			writer.Write(Convert.ToInt32(_nullPolicy));
			BinaryUtil.WriteCIMObject(_noDataColor, writer);
			writer.Write(Convert.ToInt32(_classificationMethod));
			// BreaksCount is written as a 4-byte integer and MinimumBreak as an 8-byte double.
			// This matches ReadInt32 followed by ReadDouble.
			writer.Write(_breaksCount);
			writer.Write(_minimumBreak);
			BinaryUtil.WriteSimpleArray(_breaks, writer);
			// The break colors are written as a CIM object array, the counterpart of
			// ReadCIMObjectArray.
			BinaryUtil.WriteCIMObjectArray(_breakColors, writer);
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
			BinaryUtil.WriteVariantBool(_showWedgeLabel, writer);
			// The wedge label text is written last. Deserialize reads it last as well.
			BinaryUtil.WriteCIMObject(_wedgeLabelText, writer);
		}
		#endregion

	}
}
