using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
	#region CIMSymbolAnimationSize
	/// <summary>
	/// CIM symbol animation that changes the size of a symbol instance.
	/// </summary>
	public class CIMSymbolAnimationSize : CIMSymbolAnimation
	{
		#region internal class
		internal static Guid CLSID { get; } = new Guid(2119020975U, 46647, 18461, 159, 115, 173, 154, 167, 114, 2, 197);
		#endregion
		#region Constructors
		public CIMSymbolAnimationSize()
		   : base()
		{
		}
		#endregion
		#region Public Properties
		#region Xml strings
		private const string _xml_element_ToSize = @"ToSize";
		#endregion
		/// <summary>
		/// Has no initializer, so a new instance holds 0.0. This matches the default the JSON
		/// writer passes.
		/// </summary>
		private double _toSize;

		/// <summary>
		/// The size to animate to.
		/// </summary>
		public double ToSize
		{
			get { return this._toSize; }
			// Raises the change on every set, even when the value is the same. The readers below
			// assign the field directly and raise nothing.
			set { this._toSize = value; RaisePropertyChanged(_xml_element_ToSize); }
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

			if (reader.Name == _xml_element_ToSize)
			{
				_toSize = reader.ReadBasicElement<Double>();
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
			writer.WriteElement(_xml_element_ToSize, _toSize);
		}
		#endregion
		#region JSON Serialization Read and Write
		private const string _json_property_toSize = "toSize";
		/// <summary>
		/// Writes the current instance to Json.
		/// </summary>
		/// <param name="jObject">The Json object being written.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The 0.0 default must stay equal to the field's initial value.
			jObject.AddValueProperty(_json_property_toSize, _toSize, 0.0, settings);
		}

		/// <summary>
		/// Reads the json.
		/// </summary>
		/// <param name="jObject">The Json object being read.</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_toSize, ref _toSize);
		}

		/// <summary>
		/// Deserializes the specified json.
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The serialization settings.</param>
		public static CIMSymbolAnimationSize FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMSymbolAnimationSize>(json, settings);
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
		public CIMSymbolAnimationSize Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Reader
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Must mirror Serialize: base fields first, then one 8-byte double. No type tag is
			// read here.
			_toSize = reader.ReadDouble();
		}
		#endregion
		#region Binary Writer
		internal override void Serialize(System.IO.BinaryWriter writer,
																		 bool writeCLSID = true)
		{
			// The tag is written only by this concrete class. The base is called with false, so it
			// adds none of its own.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CIMSymbolAnimationSize.CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(this._toSize);
		}
		#endregion
	}
	#endregion
}
