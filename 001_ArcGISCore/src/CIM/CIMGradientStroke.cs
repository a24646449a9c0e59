using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Gradient fill stroke.<para />
	/// A CIM GradientStroke is defined by a start color and an end color. The range of colors between the start color and end 
	/// color are defined by the color ramp. The color ramp is an effective initial color, effective final color, number of steps between, 
	/// and algorithm for defining the color ramp between the effective colors.<para />
	/// The gradient stroke method defines how colors in the color ramp are defined and blended through the line. 
	/// The parameter gradient size and gradient size units define the size of the gradient. The gradient 
	/// size is used in conjunction with the gradient method to cause different patterns in the color defined by the gradient color ramp.<para />
	/// The gradient stroke type is additional meta data helpful to maintain gradient styling semantics.
	/// </summary>
	public class CIMGradientStroke : CIMStroke
	{
		#region Members
		/// <summary>
		/// These XML names double as the property-change names raised by the setters. Renaming one
		/// alters both stored XML and change notifications.
		/// </summary>
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_GradientMethod = "GradientMethod";
		private const string _xml_element_GradientSize = "GradientSize";
		private const string _xml_element_GradientSizeUnits = "GradientSizeUnits";
		private const string _xml_element_GradientType = "GradientType";
		private const string _xml_element_Interval = "Interval";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_gradientMethod = "gradientMethod";
		private const string _json_property_gradientSize = "gradientSize";
		private const string _json_property_gradientSizeUnits = "gradientSizeUnits";
		private const string _json_property_gradientType = "gradientType";
		private const string _json_property_interval = "interval";
		// default property values
		private CIMColorRamp _colorRamp;
		/// <summary>
		/// This is GradientStrokeMethod, not the GradientFillMethod of CIMGradientFill, yet both
		/// classes use the same gradientMethod name. A stored name reads back only into the class
		/// whose enum defines it.
		/// </summary>
		private GradientStrokeMethod _gradientMethod;
		/// <summary>
		/// The 75.0 here and the 5 below are repeated as AddValueProperty defaults in Serialize and
		/// must stay equal to them.
		/// </summary>
		private double _gradientSize = 75.0;
		private SymbolUnits _gradientSizeUnits;
		private GradientStrokeType _gradientType;
		private int _interval = 5;
		#endregion

		#region Properties
		public CIMColorRamp ColorRamp
		{
			get { return _colorRamp; }
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		public GradientStrokeMethod GradientMethod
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
		/// These tests run only after the base declines the element. A name the base also handles
		/// would never reach them.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			if (reader.Name == _xml_element_GradientMethod)
			{
				_gradientMethod = reader.ReadBasicElement<GradientStrokeMethod>();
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

			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			// Enums are written by name on every call and parsed by name on read. Renaming an enum
			// member breaks stored JSON.
			jObject[_json_property_gradientMethod] = _gradientMethod.ToString();
			jObject.AddValueProperty(_json_property_gradientSize, _gradientSize, 75.0, settings);
			jObject[_json_property_gradientSizeUnits] = _gradientSizeUnits.ToString();
			jObject[_json_property_gradientType] = _gradientType.ToString();
			jObject.AddValueProperty(_json_property_interval, _interval, 5, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each field goes in by ref. Anything a helper does not assign keeps its current
			// value, which is the initializer default on a new object.
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetEnumMember(_json_property_gradientMethod, ref _gradientMethod);
			jObject.TrySetSimpleMember(_json_property_gradientSize, ref _gradientSize);
			jObject.TrySetEnumMember(_json_property_gradientSizeUnits, ref _gradientSizeUnits);
			jObject.TrySetEnumMember(_json_property_gradientType, ref _gradientType);
			jObject.TrySetSimpleMember(_json_property_interval, ref _interval);
		}

		/// <summary>
		/// Creates an instance of CIMGradientStroke from the specified JSON string.
		/// </summary>
		/// <param name="json">The JSON string representing the CIMGradientStroke</param>
		/// <param name="settings">JSON deserialization settings</param>
		/// <returns>The newly created CIMGradientStroke</returns>
		public static CIMGradientStroke FromJson(string json, JsonDeserializationSettings settings = null) =>
			json.FromJson<CIMGradientStroke>(settings);

		/// <summary>
		/// Serializes the CIMGradientStroke to a string using JSON format.
		/// </summary>
		/// <param name="settings">JSON serialization settings</param>
		/// <returns>The CIMGradientStroke serialized in JSON format.</returns>
		public override string ToJson(JsonSerializationSettings settings = null) =>
			ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		/// <remarks>If this object has been initialized from a default constructor it will be null cloned.</remarks>
		public CIMGradientStroke Clone() => ProJsonUtils.Clone<CIMGradientStroke>(this);
		#endregion

		#region Binary Serialization
		/// <summary>
		/// This identifier precedes the data so a reader can recognise the concrete type. Stored
		/// binary data depends on it, so it must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new("30DA67AC-7AAF-4CDD-9D54-462BF0AF3BA3");

    /// <summary>
    /// The order must match Serialize exactly, since nothing in the stream names a field. Unlike
    /// CIMGradientFill there is no Angle, and the colour ramp follows the base fields directly.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
			base.Deserialize(reader);
	    // The result is null, not an exception, when the stored object is some other type.
	    _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
	    // Integers are cast without checking, so an unknown value becomes an undefined enum value.
	    _gradientMethod = (GradientStrokeMethod)reader.ReadInt32();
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
	    // With false, the base writes only its fields and no CLSID of its own, so the stream holds
	    // one identifier followed by base data and then these fields.
	    base.Serialize(writer, false);
	    BinaryUtil.WriteCIMObject(_colorRamp, writer);
	    writer.Write(Convert.ToInt32(_gradientMethod));
	    writer.Write(_gradientSize);
	    writer.Write(Convert.ToInt32(_gradientSizeUnits));
	    writer.Write(Convert.ToInt32(_gradientType));
	    writer.Write(_interval);
    }
    #endregion
  }
}
