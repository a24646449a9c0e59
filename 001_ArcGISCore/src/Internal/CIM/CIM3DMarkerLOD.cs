using System;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// 3D marker LOD
	/// </summary>
	[Obsolete("CIM3DMarkerLOD is deprecated at 3.0. ")]
	public class CIM3DMarkerLOD : CIMObject
	{
		/// <summary>
		/// These names serve as both the XML element names and the property-changed names, so
		/// renaming one changes both.
		/// </summary>
		private const string _xml_element_MarkerGraphics = @"MarkerGraphics";
		private const string _xml_element_EntityNames = @"EntityNames";

		private CIM3DMarkerGraphic[] _markerGraphics;

		/// <summary>
		/// The marker graphics.
		/// </summary>
		public CIM3DMarkerGraphic[] MarkerGraphics
		{
			get
			{
				return _markerGraphics;
			}
			set
			{
				_markerGraphics = value;
				RaisePropertyChanged(_xml_element_MarkerGraphics);
			}
		}

		private string _entityNames;

		/// <summary>
		/// Names for each marker graph, to be used with this marker name the feature attribute is not specified for a class
		/// </summary>
		public string EntityNames
		{
			get
			{
				return _entityNames;
			}
			set
			{
				_entityNames = value;
				RaisePropertyChanged(_xml_element_EntityNames);
			}
		}

		/// <summary>
		/// Reads only CIM3DMarkerLOD XML Elements.
		/// </summary>
		/// <param name="reader">An XmlReader instance.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Reading sets the fields directly, so no property-changed notifications are raised
			// while loading.
			if (reader.Name == _xml_element_MarkerGraphics)
			{
				_markerGraphics = reader.ReadCIMArrayElement<CIM3DMarkerGraphic>();
				return true;
			}
			if (reader.Name == _xml_element_EntityNames)
			{
				_entityNames = reader.ReadBasicElement<string>();
				return true;
			}
			
			// Returning false leaves unknown elements for the caller to handle.
			return false;
		}

		/// <summary>
		/// Writes all element properties to an XML file.
		/// </summary>
		/// <param name="writer">An XmlWriter instance.</param>
		/// <remarks>
		/// Internal. Typically is only used internally to write to XML files.
		/// </remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_MarkerGraphics, _markerGraphics);
			writer.WriteElement(_xml_element_EntityNames, _entityNames);
		}

		/// <summary>
		/// The JSON names are camelCase and separate from the XML element names.
		/// </summary>
		private const string _json_property_markerGraphics = "markerGraphics";
		private const string _json_property_entityNames = "entityNames";

		/// <summary>
		/// Serialize from a <see cref="CIM3DMarkerLOD"/> instance to <see cref="JObject"/>.
		/// </summary>
		/// <param name="jObject">The <see cref="JObject"/>.</param>
		/// <param name="settings">The <see cref="JsonSerializationSettings"/>.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_markerGraphics, _markerGraphics, settings);
			jObject.AddValueProperty(_json_property_entityNames, _entityNames);
		}

		/// <summary>
		/// Deserialize from a <see cref="JObject"/> to a <see cref="CIM3DMarkerLOD"/> instance.
		/// </summary>
		/// <param name="jObject">The <see cref="JObject"/>.</param>
		/// <param name="settings">The <see cref="JsonDeserializationSettings"/>.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Assigns the fields by ref, so JSON loading also raises no property-changed
			// notifications.
			jObject.TrySetCIMObjectArrayMember(_json_property_markerGraphics, ref _markerGraphics, settings);
			jObject.TrySetSimpleMember(_json_property_entityNames, ref _entityNames);
		}

		/// <summary>
		/// Deserializes from a JSON string to construct a <see cref="CIM3DMarkerLOD"/> instance.
		/// </summary>
		/// <param name="json">Required. JSON string representing a <see cref="CIM3DMarkerLOD"/> instance.</param>
		/// <param name="settings">Optional. Settings with which to deserialize.</param>
		public static CIM3DMarkerLOD FromJson(string json, JsonDeserializationSettings settings = default)
		{
			return JsonUtils.FromJson<CIM3DMarkerLOD>(json, settings);
		}

		/// <summary>
		/// Serializes into a JSON string from <see cref="CIM3DMarkerLOD"/> instance.
		/// </summary>
		/// <param name="settings">Optional. Settings used for serialization.</param>
		/// <returns>JSON string representing the contents of the <see cref="CIM3DMarkerLOD"/> instance.</returns>
		public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIM3DMarkerLOD Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		public CIM3DMarkerLOD()
		{
		}


		/// <summary>
		/// Hides the base CLSID so this type's own GUID is the one written.
		/// </summary>
		internal new static Guid CLSID { get; } = new Guid(2692804717U, 37157, 18797, 145, 59, 18, 146, 78, 102, 107, 6);


		/// <summary>
		/// Reads fields in the same order Serialize writes them. Any leading GUID is not read here.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			BinaryUtil.ReadCIMObjectArray<CIM3DMarkerGraphic>(ref this._markerGraphics, reader);
			this._entityNames = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// The GUID is written only when writeCLSID is true, and base is passed false so it is
		/// never written twice. Fields after the base must stay in the order Deserialize reads
		/// them: marker graphics, then entity names, with a character-count string.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CIM3DMarkerLOD.CLSID, writer);
			}
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObjectArray<CIM3DMarkerGraphic>(this._markerGraphics, writer);
			BinaryUtil.WriteString(this._entityNames, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
	}
}
