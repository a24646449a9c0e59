using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Gradient fill.<para />
  /// A CIM GradientFill is defined by a start color and an end color. The range of colors between the start color and 
  /// end color are defined by the color ramp. The color ramp is an effective initial color, effective final color, number of steps between, 
  /// and algorithm for defining the color ramp between the effective colors.<para />
  /// The gradient fill method defines how colors in the color ramp are defined and blended through the polygon fill. The parameter gradient size and gradient size units define the size of the gradient. The gradient 
  /// size is used in conjunction with the gradient method to cause different patterns in the color defined by the gradient color ramp.<para />
  /// The gradient stroke type is additional meta data helpful to maintain gradient styling semantics.
  /// </summary>
  public class CIMGradientFill : CIMFill
	{
		#region Members
		/// <summary>
		/// Each XML element name is also the property-change name raised by the matching setter.
		/// Renaming one changes both the stored XML and what change listeners receive.
		/// </summary>
		private const string _xml_element_Angle = "Angle";
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_GradientMethod = "GradientMethod";
		private const string _xml_element_GradientSize = "GradientSize";
		private const string _xml_element_GradientSizeUnits = "GradientSizeUnits";
		private const string _xml_element_GradientType = "GradientType";
		private const string _xml_element_Interval = "Interval";
		private const string _json_property_angle = "angle";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_gradientMethod = "gradientMethod";
		private const string _json_property_gradientSize = "gradientSize";
		private const string _json_property_gradientSizeUnits = "gradientSizeUnits";
		private const string _json_property_gradientType = "gradientType";
		private const string _json_property_interval = "interval";
		// default property values
		double _angle = 90.0;
		/// <summary>
		/// The initializers 90.0, 75.0 and 5 are repeated as the defaults passed to
		/// AddValueProperty in Serialize. Keep each pair equal, or a value treated as default on
		/// write can come back different on read.
		/// </summary>
		private CIMColorRamp _colorRamp;
		/// <summary>
		/// Enum fields start at the enum's zero value. JSON always writes them by name and binary
		/// writes them as integers.
		/// </summary>
		private GradientFillMethod _gradientMethod;
		private double _gradientSize = 75.0;
		private SymbolUnits _gradientSizeUnits;
		private GradientStrokeType _gradientType;
		private int _interval = 5;
		#endregion

		#region Properties
		public double Angle
		{
			get { return _angle; }
			set
			{
				_angle = value;
				RaisePropertyChanged(_xml_element_Angle);
			}
		}

		public CIMColorRamp ColorRamp
		{
			get { return _colorRamp; }
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		public GradientFillMethod GradientMethod
		{
			get { return _gradientMethod; }
			set
			{
				_gradientMethod = value;
				RaisePropertyChanged(_xml_element_GradientMethod);
			}
		}

		public double GradientSize
		{
			get { return _gradientSize; }
			set
			{
				_gradientSize = value;
				RaisePropertyChanged(_xml_element_GradientSize);
			}
		}

		public SymbolUnits GradientSizeUnits
		{
			get { return _gradientSizeUnits; }
			set
			{
				_gradientSizeUnits = value;
				RaisePropertyChanged(_xml_element_GradientSizeUnits);
			}
		}

		public GradientStrokeType GradientType
		{
			get { return _gradientType; }
			set
			{
				_gradientType = value;
				RaisePropertyChanged(_xml_element_GradientType);
			}
		}

		public int Interval
		{
			get { return _interval; }
			set
			{
				_interval = value;
				RaisePropertyChanged(_xml_element_Interval);
			}
		}
		#endregion

		#region Serialization

		/// <summary>
		/// The base is asked first, and returning false means no level of this class claims the
		/// element. Matching is by name, so element order in the XML does not matter to this
		/// reader.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Angle)
			{
				_angle = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			if (reader.Name == _xml_element_GradientMethod)
			{
				_gradientMethod = reader.ReadBasicElement<GradientFillMethod>();
				return true;
			}

			if (reader.Name == _xml_element_GradientSize)
			{
				_gradientSize = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_GradientSizeUnits)
			{
				_gradientSizeUnits = reader.ReadBasicElement<SymbolUnits>();
				return true;
			}

			if (reader.Name == _xml_element_GradientType)
			{
				_gradientType = reader.ReadBasicElement<GradientStrokeType>();
				return true;
			}

			if (reader.Name == _xml_element_Interval)
			{
				_interval = reader.ReadBasicElement<int>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Angle, _angle, false);
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp, false);
			writer.WriteElement(_xml_element_GradientMethod, _gradientMethod, false);
			writer.WriteElement(_xml_element_GradientSize, _gradientSize, false);
			writer.WriteElement(_xml_element_GradientSizeUnits, _gradientSizeUnits, false);
			writer.WriteElement(_xml_element_GradientType, _gradientType, false);
			writer.WriteElement(_xml_element_Interval, _interval, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_angle, _angle, 90.0, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			// Enums are written by name with no default check and read back by name. Renaming a
			// GradientFillMethod, SymbolUnits or GradientStrokeType member therefore breaks stored
			// JSON, though not stored binary data.
			jObject[_json_property_gradientMethod] = _gradientMethod.ToString();
			jObject.AddValueProperty(_json_property_gradientSize, _gradientSize, 75.0, settings);
			jObject[_json_property_gradientSizeUnits] = _gradientSizeUnits.ToString();
			jObject[_json_property_gradientType] = _gradientType.ToString();
			jObject.AddValueProperty(_json_property_interval, _interval, 5, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Fields are passed by ref, so when a helper does not assign, the current value
			// remains. On a new object that is the initializer default.
			jObject.TrySetSimpleMember(_json_property_angle, ref _angle);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetEnumMember(_json_property_gradientMethod, ref _gradientMethod);
			jObject.TrySetSimpleMember(_json_property_gradientSize, ref _gradientSize);
			jObject.TrySetEnumMember(_json_property_gradientSizeUnits, ref _gradientSizeUnits);
			jObject.TrySetEnumMember(_json_property_gradientType, ref _gradientType);
			jObject.TrySetSimpleMember(_json_property_interval, ref _interval);
		}

		/// <summary>
		/// Creates an instance of CIMGradientFill from the specified JSON string.
		/// </summary>
		/// <param name="json">The JSON string representing the CIMGradientFill</param>
		/// <param name="settings">JSON deserialization settings</param>
		/// <returns>The newly created CIMGradientFill</returns>
		public static CIMGradientFill FromJson(string json, JsonDeserializationSettings settings = null) => 
			json.FromJson<CIMGradientFill>(settings);

		/// <summary>
		/// Serializes the CIMGradientFill to a string using JSON format.
		/// </summary>
		/// <param name="settings">JSON serialization settings</param>
		/// <returns>The CIMGradientFill serialized in JSON format.</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => 
			ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		/// <remarks>If this object has been initialized from a default constructor it will be null cloned.</remarks>
		public CIMGradientFill Clone() => ProJsonUtils.Clone<CIMGradientFill>(this);
		#endregion

		#region Binary Serialization
		/// <summary>
		/// This identifier is written ahead of the data so a reader can tell the concrete type.
		/// Stored binary data depends on it, so it must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new("0CCBB739-330C-431B-92E4-5C30DEADA17C");

    /// <summary>
    /// Fields are read in exactly the order Serialize writes them, with no names, lengths or
    /// version marker. Any change here must be mirrored there, and it makes previously stored data
    /// unreadable.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
			base.Deserialize(reader);
	    _angle = reader.ReadDouble();
	    // The as cast yields null instead of throwing when the stored object is not a
	    // CIMColorRamp.
	    _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
	    // The cast does not validate. An integer outside the defined members gives an undefined
	    // GradientFillMethod value rather than an error.
	    _gradientMethod = (GradientFillMethod)reader.ReadInt32();
	    _gradientSize = reader.ReadDouble();
	    _gradientSizeUnits = (SymbolUnits)reader.ReadInt32();
	    _gradientType = (GradientStrokeType)reader.ReadInt32();
	    _interval = reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
	    {
		    BinaryUtil.WriteGuid(CLSID, writer);
	    }
	    // Passing false keeps base classes from writing their own CLSID, so only the concrete
	    // type's identifier precedes the data. Base fields come next, matching base.Deserialize at
	    // the start of reading.
	    base.Serialize(writer, false);
	    writer.Write(_angle);
	    BinaryUtil.WriteCIMObject(_colorRamp, writer);
	    // Enums are stored as their integer values. Renumbering a member changes the meaning of
	    // stored binary data even though JSON and XML are unaffected.
	    writer.Write(Convert.ToInt32(_gradientMethod));
	    writer.Write(_gradientSize);
	    writer.Write(Convert.ToInt32(_gradientSizeUnits));
	    writer.Write(Convert.ToInt32(_gradientType));
	    writer.Write(_interval);
    }
    #endregion
  }
}
