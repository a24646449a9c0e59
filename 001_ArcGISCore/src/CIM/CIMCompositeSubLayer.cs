using System;
using System.Xml;
using static System.Runtime.CompilerServices.RuntimeHelpers;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Composite sublayer that holds an ordered array of child sublayers and reads and writes it in
	/// XML, JSON and binary form.
	/// </summary>
	public class CIMCompositeSubLayer : CIMSubLayerBase
	{
		#region Constants
		static internal System.Guid CLSID { get; } = new System.Guid("53CEABC4-E534-4E9F-9145-7429D46FF19D"); //CIMCompositeSubLayer
		private const string _xml_element_SubLayers = "SubLayers";

		private const string _json_property_subLayers = "subLayers";
		#endregion

		#region Fields
		private CIMSubLayerBase[] _subLayers;
		#endregion

		#region Properties

		/// <summary>
		/// The SubLayers property.
		/// </summary>
		public CIMSubLayerBase[] SubLayers
		{
			get
			{
				return _subLayers;
			}
			set
			{
				_subLayers = value;
				// The notice carries the XML element name, so listeners see "SubLayers" rather
				// than the JSON key.
				RaisePropertyChanged(_xml_element_SubLayers);
			}
		}

		#endregion

		#region Methods

		/// <override />
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Pass to parent
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_SubLayers)
			{
				// The whole array is replaced by what the element holds; earlier contents are not
				// merged.
				_subLayers = reader.ReadCIMArrayElement<CIMSubLayerBase>();
				return true;
			}

			// Returning false lets the caller treat the element as unknown to this class and its
			// bases.
			return false;
		}

		/// <override />
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement<CIMSubLayerBase>(_xml_element_SubLayers, _subLayers);
		}

		/// <override />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_subLayers, this._subLayers, settings);
		}

		/// <override />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectArrayMember<CIMSubLayerBase>(_json_property_subLayers, ref this._subLayers, settings);
		}

		/// <summary>
		/// Loads a CIMCompositeSubLayer from JSON string.
		/// </summary>
		/// <param name="json">JSON string</param>
		/// <param name="settings">settings affecting how objects are deserialized</param>
		/// <returns>a new CIMCompositeSubLayer with properties loaded from the JSON string</returns>
		/// <remarks>For very large datasets, consider using <see cref="DeserializeFromStream{T}(FileStream, JsonDeserializationSettings)"/> to limit memory consumption.</remarks>
		static public CIMCompositeSubLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMCompositeSubLayer>(json, settings);
		}

		/// <summary>
		/// Gets the properties of this CIMCompositeSubLayer as a JSON string.
		/// </summary>
		/// <param name="settings">settings affecting how objects are serialized</param>
		/// <returns>the JSON string</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep copy of this CIMCompositeSubLayer by copying all of its properties to a new CIMCompositeSubLayer object
		/// </summary>
		public CIMCompositeSubLayer Clone()
		{
			// The copy goes through JSON, so anything the JSON step does not write is lost in the
			// clone.
			return ProJsonUtils.Clone<CIMCompositeSubLayer>(this);
		}

		/// <override />
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray(ref _subLayers, reader);
		}

		/// <override />
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The class id is written only at the top level; the base call passes false so one
			// object gets one id in the stream.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Binary fields are read back in the exact order they are written, so this must stay
			// in step with Deserialize.
			BinaryUtil.WriteCIMObjectArray(_subLayers, writer);
		}
		#endregion
	}
}
