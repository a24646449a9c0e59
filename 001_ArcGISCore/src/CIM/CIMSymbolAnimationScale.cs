using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	#region CIMSymbolAnimationScale
	/// <summary>
	/// CIM symbol animation that scales a symbol instance.
	/// </summary>
	public class CIMSymbolAnimationScale : CIMSymbolAnimation
	{
		#region internal class
		/// <summary>
		/// Type tag for this class. When writeCLSID is true it is written ahead of the fields in
		/// the binary form, so changing it changes every stream this class produces.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3206156749U, 29371, 18790, 145, 46, 117, 199, 105, 193, 135, 13);
		#endregion
		#region Constructors
		public CIMSymbolAnimationScale()
		   : base()
		{
		}
		#endregion
		#region Public Properties
		#region Xml strings
		private const string _xml_element_ScaleFactor = @"ScaleFactor";
		#endregion
		/// <summary>
		/// Defaults to 1.0, which leaves the symbol at its own scale. The JSON writer passes 1.0 as
		/// its default, so keep the two equal.
		/// </summary>
		private double _scaleFactor = 1.0;

		/// <summary>
		/// Gets/sets the scale of the symbol. The default is 1.0.
		/// </summary>
		public double ScaleFactor
		{
			get { return this._scaleFactor; }
			// Raises the change on every set, even when the value is the same. The XML, JSON and
			// binary readers assign the field directly and raise nothing.
			set { this._scaleFactor = value; RaisePropertyChanged(_xml_element_ScaleFactor); }
		}
		#endregion
		#region Xml Serialization Read and Write Methods
		/// <summary>
		/// Reads element from the Xml stream.
		/// </summary>
		/// <param name="reader"> Xml reader.</param>
		/// <returns>Read success.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. A false result means the name
			// is not one of ours and is left to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ScaleFactor)
			{
				_scaleFactor = reader.ReadBasicElement<Double>();
				return true;
			}

			return false;
		}
		/// <summary>
		/// Writes each element to Xml
		/// </summary>
		/// <param name="writer"> Xml Writer. </param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ScaleFactor, _scaleFactor);
		}
		#endregion
		#region JSON Serialization Read and Write
		private const string _json_property_scaleFactor = "scaleFactor";
		/// <summary>
		/// Writes the current instance to Json.
		/// </summary>
		/// <param name="jObject">The Json object being written.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The default passed here must match the field initializer of 1.0.
			jObject.AddValueProperty(_json_property_scaleFactor, _scaleFactor, 1.0, settings);
		}

		/// <summary>
		/// Reads the json.
		/// </summary>
		/// <param name="jObject">The Json object being read.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_scaleFactor, ref _scaleFactor);
		}

		/// <summary>
		/// Deserializes the specified json.
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The serialization settings.</param>
		public static CIMSymbolAnimationScale FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSymbolAnimationScale>(json, settings);
		}

		/// <summary>
		/// Creates the json from the current CIM instance.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public CIMSymbolAnimationScale Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Reader
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Reads no type tag and starts at the base fields. The order must mirror Serialize:
			// base fields, then one 8-byte double.
			_scaleFactor = reader.ReadDouble();
		}
		#endregion
		#region Binary Writer
		internal override void Serialize(System.IO.BinaryWriter writer,
																		 bool writeCLSID = true)
		{
			// Only the concrete class writes its tag. The base is called with false, so no second
			// tag comes before its fields.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CIMSymbolAnimationScale.CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(this._scaleFactor);
		}
		#endregion
	}
	#endregion
}
