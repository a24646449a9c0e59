using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a pair of duration and discharging rate.
	/// </summary>
	public class CIMRateDuration : CIMObject
	{
		#region Constant string names
		// If these constant string names are changed, the builder classes must be changed accordingly.
		private const string _xml_element_Duration = "Duration";
		private const string _xml_element_Rate = "Rate";
		private const string _json_property_duration = "duration";
		private const string _json_property_rate = "rate";
		#endregion

		#region Member variables
		/// <summary>
		/// With the defaults, a discharge of 8 m³/s lasting 3600 s releases 8 × 3600 = 28,800 m³ of
		/// water.
		/// </summary>
		private double _duration = 3600d;
		private double _rate = 8d;
		#endregion

		#region Class identifier
		/// <summary>
		/// Marks this type in binary form. Existing binary data depends on this exact value.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1041490712, 5184, 16540, 133, 107, 111, 93, 138, 253, 177, 183);
		#endregion

		#region Properties
		/// <summary>
		/// In seconds - how long to continue the discharge (default is 3600.0)
		/// </summary>
		public double Duration
		{
			get { return _duration; }
			set
			{
				_duration = value;
				// Notifies with the XML element name. Rate follows the same rule.
				RaisePropertyChanged(_xml_element_Duration);
			}
		}
		/// <summary>
		/// In cubic meters per second. Defaults to 8.0
		/// </summary>
		public double Rate
		{
			get { return _rate; }
			set
			{
				_rate = value;
				RaisePropertyChanged(_xml_element_Rate);
			}
		}
		#endregion

		#region XML serialization and deserialization
		/// <summary>
		/// Reads the XML element.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// base element handling
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Duration)
			{
				// Direct field assignment, so reading XML raises no notifications. Elements are
				// matched by name, so their order in the XML does not matter.
				_duration = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Rate)
			{
				_rate = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the XML elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// base element save
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Duration, _duration);
			writer.WriteElement(_xml_element_Rate, _rate);

		}
		#endregion

		#region JSON serialization and deserialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// base element save
			base.Serialize(jObject, settings);

			// The default passed here must equal the field initializer (3600 and 8). Suppose
			// settings drop defaults on write. A read then leaves the initializer in place, so a
			// mismatch would silently change the value on a round trip.
			jObject.AddValueProperty(_json_property_duration, _duration, 3600d, settings);
			jObject.AddValueProperty(_json_property_rate, _rate, 8d, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// base element save
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_duration, ref _duration);
			jObject.TrySetSimpleMember(_json_property_rate, ref _rate);
		}

		/// <summary>
		/// Returns an object populated from a JSON string. 
		/// Any elements within the object that are not included within the JSON string
		/// will take their default values (typically new instances of nulls)
		/// </summary>
		/// <param name="json">The JSON string</param>
		/// <param name="settings">Optional settings to configure deserialization.
		/// Typically this is null. Alternatively see JsonDeserializationSettings.Default </param>
		/// <exception cref="System.ArgumentNullException"></exception>
		/// <exception cref="System.FormatException"></exception>
		/// <exception cref="System.Exception"></exception>
		public static CIMRateDuration FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMRateDuration>(json, settings);
		}

		/// <summary>
		/// Returns a JSON string representing this object. This string can be deserialized 
		/// to obtain a new copy or clone of this object.
		/// </summary>
		/// <param name="settings">Allows you to specify settings to configure the output JSON.
		/// Typically you may want DiscardDefaultValues to reduce the size of the JSON.
		/// Alternatively see JsonSerializationSettings.Default </param>		
		/// <exception cref="System.ArgumentNullException"></exception>
		/// <exception cref="System.Exception"></exception>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a copy of this elsewhere in memory
		/// </summary>
		/// <remarks>Clone creates a new object using deep copy semantics. Alternatively, since CIM objects are immutable,
		/// you can use save-by-value semantics in most circumstances. For example:
		/// cimObjectB = cimObjectA works just as well as cimObjectB = cimObjectA.Clone()
		/// The difference is that once a variable is changed, it no longer
		/// points to the same underlying CIM object used to initialize it:
		/// Eg cimObjectB.Value = 1 does not also set cimObjectA.Value = 1
		/// Unless you need a true deep copy, cimObjectB = cimObjectA is usually a sufficient and more efficient choice.</remarks>
		public CIMRateDuration Clone()
		{
			return this.Clone<CIMRateDuration>();
		}

		#endregion

		#region Binary serialization and deserilization

		/// <summary>
		/// Reads no guid. The one Serialize writes first must already be consumed by the caller
		/// before this is called.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// base element read
			base.Deserialize(reader);

			// Two raw 8-byte doubles with no tags. Swapping the order here or in Serialize would
			// silently exchange duration and rate rather than fail.
			_duration = reader.ReadDouble();
			_rate = reader.ReadDouble();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The guid is written only when this object is the outer call. A nested call passes
			// false.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// base element save
			base.Serialize(writer, false);

			writer.Write(_duration);
			writer.Write(_rate);
		}

		#endregion
	}
}
