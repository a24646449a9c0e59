using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A data structure to store contour generation instructions.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class CIMContourIntervalScaleBreak : CIMObject
	{
		#region ReadXml elements
		private const string _xml_element_UpperBound = "UpperBound";
		/// <summary>
		/// Defaults to 0, as does _contourInterval, until set or loaded.
		/// </summary>
		private double _upperBound;
		private const string _xml_element_ContourInterval = "ContourInterval";
		private double _contourInterval;
		#endregion

		public CIMContourIntervalScaleBreak() { }

		/// <summary>
		/// The upper bound of the scale break segment.
		/// </summary>
		public double UpperBound
		{
			get { return this._upperBound; }
			set
			{
				this._upperBound = value;
				// Setters raise notifications with the XML element name. The deserializers below
				// write the fields directly and raise none.
				this.RaisePropertyChanged(_xml_element_UpperBound);
			}
		}

		/// <summary>
		/// The contour Interval for the given lower and upper bounds.
		/// </summary>
		public double ContourInterval
		{
			get { return this._contourInterval; }
			set
			{
				this._contourInterval = value;
				this.RaisePropertyChanged(_xml_element_ContourInterval);
			}
		}

		/// <summary>
		/// Override for XmlReader deserialization.
		/// Return true if derived class has this property; otherwise call base class.
		/// </summary>
		/// <param name="reader">XmlReader instance</param>
		/// <returns>True if derived class has this property; false if not and so calls base.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are matched first. Only names the base does not claim reach the checks
			// below.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_UpperBound)
			{
				this._upperBound = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ContourInterval)
			{
				this._contourInterval = reader.ReadBasicElement<double>();
				return true;
			}

			// False means the element is not one of this class's, and the caller handles it.
			return false;
		}

		/// <summary>
		/// Override for writing out XML.
		/// </summary>
		/// <param name="writer">XmlWriter instance</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Both doubles are always written, even when 0.
			writer.WriteElement<double>(_xml_element_UpperBound, this._upperBound, false);
			writer.WriteElement<double>(_xml_element_ContourInterval, this._contourInterval, false);
		}

		#region JSON
		private const string _json_property_upperBound = "upperBound";
		private const string _json_property_contourInterval = "contourInterval";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Passes 0d along with each value, which is the fields' default.
			jObject.AddValueProperty(_json_property_upperBound, this._upperBound, 0d, settings);
			jObject.AddValueProperty(_json_property_contourInterval, this._contourInterval, 0d, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Reads the same camel case keys that Serialize writes.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_upperBound, ref this._upperBound);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_contourInterval, ref this._contourInterval);
		}

		/// <summary>
		/// Deserializes a JSON definition into the equivalent managed CIM object.
		/// </summary>
		/// <param name="json">JSON string defining the object.</param>
		/// <param name="settings">Reserved for future use.</param>
		/// <returns>CIM object corresponding to the provided JSON string.</returns>
		public static CIMContourIntervalScaleBreak FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMContourIntervalScaleBreak>(json, settings);
		}

		/// <summary>
		/// Instance overload of ToJson to support polymorphism.
		/// </summary>
		/// <param name="settings">Reserved for future use.</param>
		/// <returns>JSON string defining the current managed CIM object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMContourIntervalScaleBreak Clone()
		{
			return ProJsonUtils.Clone<CIMContourIntervalScaleBreak>(this);
		}
		#endregion

		#region Binary encoding
		/// <summary>
		/// CIMContourIntervalScaleBreak's class identifier
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("{8ff87645-8a8e-4f8a-a400-56ac736b135d}");

		/// <summary>
		/// Deserialize the current instance from the stream.
		/// </summary>
		/// <param name="reader">The source of data.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Each double takes 8 bytes in BinaryReader's fixed little-endian form. After the base
			// data come 16 bytes: the upper bound, then the interval.
			this._upperBound = reader.ReadDouble();
			this._contourInterval = reader.ReadDouble();
		}

		/// <summary>
		/// Serialize the current instance to the stream.
		/// </summary>
		/// <param name="writer">The target of the data.</param>
		/// <param name="writeCLSID">Flag indicating whether or not to write the class identifier first.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is optional here, but Deserialize never reads it. Whoever reads the
			// stream must skip it first.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// This write order must stay in step with the reads in Deserialize. Swapping them
			// would silently exchange the two values.
			writer.Write(this._upperBound);
			writer.Write(this._contourInterval);
		}

		#endregion Binary encoding
	}
}
