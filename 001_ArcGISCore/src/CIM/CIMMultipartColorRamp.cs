using System;
using System.IO;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A multipart color ramp is comprised of multiple color ramps. Each individual color ramp is allotted a fraction of the ramp based on a set of weights.
	/// </summary>
	/// <example> A multipart color ramp created from a continous and a fixed color ramp.
	/// <image url="../images/CIMMultipartColorRamp0.jpg" scale="50"/>
	///	<image url="../images/CIMMultipartColorRamp1.jpg" scale="50"/>
	///	<image url="../images/CIMMultipartColorRamp2.jpg" scale="50"/>
	///	<image url="../images/CIMMultipartColorRamp3.jpg" scale="50"/>
	///	<image url="../images/CIMMultipartColorRamp4.jpg" scale="50"/>
	///	<image url="../images/CIMMultipartColorRamp5.jpg" scale="50"/>
	///	</example>
	public class CIMMultipartColorRamp : CIMColorRamp
	{

		#region Properties

		/// <summary>
		/// XML element name that doubles as the change notification name.
		/// </summary>
		private const string _xml_element_ColorRamps = "ColorRamps";
		/// <summary>
		/// Gets or sets the colorRamps.
		/// </summary>
		/// <value>The colorRamps.</value>
		public CIMColorRamp[] ColorRamps
		{
			get { return _colorRamps; }
			set { _colorRamps = value; RaisePropertyChanged(_xml_element_ColorRamps); }
		}

		/// <summary>
		/// Weights go with ColorRamps; the class summary says each ramp gets a fraction of the
		/// whole based on them, but nothing here checks that the two arrays are the same length.
		/// </summary>
		private const string _xml_element_Weights = "Weights";
		/// <summary>
		/// Gets or sets the weights.
		/// </summary>
		/// <value>The weights.</value>
		public double[] Weights
		{
			get { return _weights; }
			set { _weights = value; RaisePropertyChanged(_xml_element_Weights); }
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

			if (reader.Name == _xml_element_ColorRamps)
			{
			    // The element type is the abstract ramp, so each entry can be any ramp kind,
			    // nested multipart ramps included.
			    _colorRamps = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMColorRamp>(reader);
				return true;
			}

			if (reader.Name == _xml_element_Weights)
			{
			    // Read as a simple double array, not as CIM objects.
			    _weights = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader);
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

		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<ArcGIS.Core.CIM.CIMColorRamp>(writer, _xml_element_ColorRamps, _colorRamps, false);
		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<double>(writer, _xml_element_Weights, _weights, false);
		}

		#endregion

		#region JSON

		private const string _json_property_colorRamps = "colorRamps";
		private const string _json_property_weights = "weights";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_colorRamps, _colorRamps, settings);
			// Written as a plain array; a null array is handled by the helper.
			jObject.AddSimpleArrayProperty(_json_property_weights, _weights);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectArrayMember<CIMColorRamp>(_json_property_colorRamps, ref _colorRamps, settings);
			// Set by reference, so existing weights stay when the member cannot be set.
			jObject.TrySetSimpleArrayMember<double>(_json_property_weights, ref _weights);
		}

		public static CIMMultipartColorRamp FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMultipartColorRamp>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMMultipartColorRamp Clone() => ProJsonUtils.Clone(this);

		#endregion

		#region Binary
		internal static Guid CLSID { get; } = Guid.Parse("{849A5778-3CC8-42D3-B2DD-43437B530614}");
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Ramps come before weights in binary; Serialize must keep that order.
			BinaryUtil.ReadCIMObjectArray(ref this._colorRamps, reader);
			this._weights = BinaryUtil.ReadDoubleArray(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray(this._colorRamps, writer);
			// The weights array is written right after the ramps, in step with ReadDoubleArray.
			BinaryUtil.WriteSimpleArray(this._weights, writer);
		}

		#endregion

		#region Members

		private CIMColorRamp[] _colorRamps;
		private double[] _weights;
		#endregion
	}
}
