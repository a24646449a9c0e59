using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	#region CIMSymbolAnimationTransparency
	/// <summary>
	/// CIM symbol animation that changes the transparency of a symbol instance.
	/// </summary>
	public class CIMSymbolAnimationTransparency : CIMSymbolAnimation
	{
		#region internal class
		/// <summary>
		/// Type tag for this class, written ahead of the fields when writeCLSID is true. Changing
		/// it changes every stream this class produces.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2635825493U, 49750, 18537, 160, 224, 219, 189, 156, 237, 4, 161);
		#endregion
		#region Constructors
		public CIMSymbolAnimationTransparency()
		   : base()
		{
		}
		#endregion
		#region Public Properties
		#region Xml strings
		private const string _xml_element_ToTransparency = @"ToTransparency";
		#endregion
		/// <summary>
		/// Has no initializer, so a new instance holds 0.0. This matches the JSON default below. No
		/// range is enforced on set or on read.
		/// </summary>
		private double _toTransparency;

		/// <summary>
		/// The transparency value to animate to.
		/// </summary>
		public double ToTransparency
		{
			get { return this._toTransparency; }
			// Raises the change on every set, even when the value is the same. The readers assign
			// the field directly and raise nothing.
			set { this._toTransparency = value; RaisePropertyChanged(_xml_element_ToTransparency); }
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
			// The base class gets the first chance at each element. A false result leaves an
			// unknown name to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ToTransparency)
			{
				_toTransparency = reader.ReadBasicElement<Double>();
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
			writer.WriteElement(_xml_element_ToTransparency, _toTransparency);
		}
		#endregion
		#region JSON Serialization Read and Write
		private const string _json_property_toTransparency = "toTransparency";
		/// <summary>
		/// Writes the current instance to Json.
		/// </summary>
		/// <param name="jObject">The Json object being written.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The 0.0 default must stay equal to the field's initial value.
			jObject.AddValueProperty(_json_property_toTransparency, _toTransparency, 0.0, settings);
		}

		/// <summary>
		/// Reads the json.
		/// </summary>
		/// <param name="jObject">The Json object being read.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_toTransparency, ref _toTransparency);
		}

		/// <summary>
		/// Deserializes the specified json.
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The serialization settings.</param>
		public static CIMSymbolAnimationTransparency FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSymbolAnimationTransparency>(json, settings);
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
		public CIMSymbolAnimationTransparency Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Reader
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Must mirror Serialize: base fields, then one 8-byte double. No type tag is read
			// here.
			_toTransparency = reader.ReadDouble();
		}
		#endregion
		#region Binary Writer
		internal override void Serialize(System.IO.BinaryWriter writer,
																		 bool writeCLSID = true)
		{
			// Only this class writes its tag. The base is called with false, so the tag appears
			// once.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CIMSymbolAnimationTransparency.CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(this._toTransparency);
		}
		#endregion
	}
	#endregion
}
