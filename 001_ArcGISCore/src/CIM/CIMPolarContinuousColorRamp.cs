using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A polar continuous color ramp is interpolated between the defined "From" and "To" color allowing for interpolation between a polar representation of a color. When color interpolation would result in an unpleasant gradient.  For example, an interpolation between "Red Violet" and "Yellow" in RGB space would result in an unsightly gradient - as the ramp passed through shades of dark brown.  Polar color ramps can be used to avoid this situation.
	/// </summary>
	/// <example> Polar color ramps can be linear or circular, and can be interpolated in the preferred direction. In the following linear polar color ramps "From" is Red Violet, while "To" is Yellow.
	/// <image url="../images/CIMPolarLinearRamp0.jpg" scale="50"/>
	///	<image url="../images/CIMPolarLinearRamp1.jpg" scale="50"/>
	///	<image url="../images/CIMPolarLinearRamp2.jpg" scale="50"/>
	///	<image url="../images/CIMPolarLinearRamp3.jpg" scale="50"/>
	///	<image url="../images/CIMPolarLinearRamp4.jpg" scale="50"/>
	///	<image url="../images/CIMPolarLinearRamp5.jpg" scale="50"/>
	///	</example>
	public class CIMPolarContinuousColorRamp : CIMContinuousColorRamp
	{

		#region Properties

		/// <summary>
		/// XML element name, also raised in change notifications.
		/// </summary>
		private const string _xml_element_InterpolationSpace = "InterpolationSpace";
		/// <summary>
		/// Gets or sets the interpolation space used for the continuous color ramp
		/// </summary>
		/// <value>This property should be set to HSV for Polar Continuous color ramps
		///  </value>
		public ColorSpaceType InterpolationSpace
		{
			// Defaults to HSV, the value the property notes recommend for polar ramps.
			get { return _interpolationSpace; }
			set { _interpolationSpace = value; RaisePropertyChanged(_xml_element_InterpolationSpace); }
		}

		private const string _xml_element_PolarDirection = "PolarDirection";
		/// <summary>
		/// Gets or sets the polar direction used for the continuous color ramp
		/// </summary>
		/// <value>The polar direction controls which direction or path the the intermediate colors in the ramp are picked.  "Clockwise" refers to HUE in HSL color space and either direction can be selected. "Counter Clockwise" refers to Brightness in HSL color space and only Increasing can be selected. "Shortest" allows for polar ramps to be interpolated either Clockwise or Counter Clock wise whichever is shorter.</value>
		public PolarDirection PolarDirection
		{
			get { return _polarDirection; }
			set { _polarDirection = value; RaisePropertyChanged(_xml_element_PolarDirection); }
		}

		#endregion

		#region XML

		/// <summary>
		/// Read the object's contents
		/// </summary>
		/// <returns>true if the CIM element contents or child contents were successfully read.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_InterpolationSpace)
			{
			    _interpolationSpace = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.ColorSpaceType>(reader);
				return true;
			}

			if (reader.Name == _xml_element_PolarDirection)
			{
			    _polarDirection = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.PolarDirection>(reader);
				return true;
			}


			return false;
		}

		/// <summary>
		/// Writes the object's contents.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.ColorSpaceType>(writer, _xml_element_InterpolationSpace, _interpolationSpace, false);
		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.PolarDirection>(writer, _xml_element_PolarDirection, _polarDirection, false);
		}

		#endregion

		#region JSON

		private const string _json_property_interpolationSpace = "interpolationSpace";
		private const string _json_property_polarDirection = "polarDirection";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Both enums are stored by name, so renaming a member breaks saved JSON.
			jObject[_json_property_interpolationSpace] = _interpolationSpace.ToString();
			jObject[_json_property_polarDirection] = _polarDirection.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing member leaves the field's current value, HSV by default for the space.
			jObject.TrySetEnumMember<ColorSpaceType>(_json_property_interpolationSpace, ref _interpolationSpace);
			jObject.TrySetEnumMember<PolarDirection>(_json_property_polarDirection, ref _polarDirection);
		}

		public static CIMPolarContinuousColorRamp FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPolarContinuousColorRamp>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMPolarContinuousColorRamp Clone() => ProJsonUtils.Clone(this);

		#endregion

		#region Binary
		internal static Guid CLSID { get; } = Guid.Parse("{1CC0FDFE-3747-489B-AECC-30D961FD4684}");
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Read as raw Int32 values in this order: space, then direction.
			this._interpolationSpace = (ColorSpaceType)reader.ReadInt32();
			this._polarDirection = (PolarDirection)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Convert.ToInt32 writes each enum as a 4-byte integer to match the reads.
			writer.Write(Convert.ToInt32(this._interpolationSpace));
			writer.Write(Convert.ToInt32(this._polarDirection));
		}

		#endregion

		#region Members

		/// <summary>
		/// A new instance and any binary or JSON data without this member start as HSV.
		/// </summary>
		private ColorSpaceType _interpolationSpace = ColorSpaceType.HSV;
		/// <summary>
		/// No initialiser, so this starts at the enum's zero value.
		/// </summary>
		private PolarDirection _polarDirection;
		#endregion
	}
}
