/*
 * Holds a display filter entry for one network source: a source name, a visibility flag and a
 * definition expression. It carries them through XML, JSON and a binary stream. Each writer emits
 * the base CIMObject data first and then these three values in the same order, and the binary
 * reader depends on that order, so a new field must be added to every reader and writer at
 * matching positions. Property setters raise change notifications keyed by the XML element names,
 * while every read path assigns the backing fields directly and raises none.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMNetworkSourceDisplayFilter : CIMObject
	{
		/// <summary>
		/// These names are both the XML tags and the keys passed to RaisePropertyChanged by the
		/// setters, so renaming one changes both the document format and the notification name.
		/// </summary>
		private const string _xml_element_NetworkSource = @"NetworkSource";
		private const string _xml_element_Visible = @"Visible";
		private const string _xml_element_DefinitionExpression = @"DefinitionExpression";

		private string _networkSource;
		/// <summary>
		/// The network source name.
		/// </summary>
		public string NetworkSource
		{
			get { return _networkSource; }
			set
			{
				this._networkSource = value;
				RaisePropertyChanged(_xml_element_NetworkSource);
			}
		}

		private bool _visible;
		public bool Visible
		{
			get { return _visible; }
			set
			{
				this._visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}

		private string _definitionExpression;
		public string DefinitionExpression
		{
			get { return _definitionExpression; }
			set
			{
				this._definitionExpression = value;
				RaisePropertyChanged(_xml_element_DefinitionExpression);
			}
		}

		#region XmlIO
		/// <summary>
		/// Returns true when the current element was consumed, either by the base class or by one
		/// of the three branches here; false hands an element this type does not know back to the
		/// caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_NetworkSource)
			{
				_networkSource = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				_visible = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_DefinitionExpression)
			{
				_definitionExpression = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_NetworkSource, _networkSource, false);
			writer.WriteElement(_xml_element_Visible, _visible, false);
			writer.WriteElement(_xml_element_DefinitionExpression, _definitionExpression, false);
		}
		#endregion

		#region JSON IO

		/// <summary>
		/// The JSON keys are camelCase and separate from the XML element names, so renaming a
		/// property means updating both sets of constants.
		/// </summary>
		private const string _json_property_networkSource = @"networkSource";
		private const string _json_property_visible = @"visible";
		private const string _json_property_definitionExpression = @"definitionExpression";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_networkSource, _networkSource, true);
			jObject.AddValueProperty(_json_property_visible, _visible, false, settings);
			jObject.AddValueProperty(_json_property_definitionExpression, _definitionExpression, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_networkSource, ref _networkSource);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_visible, ref _visible);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_definitionExpression, ref _definitionExpression);
		}

		public static new CIMNetworkSourceDisplayFilter FromJson(string json, JsonDeserializationSettings settings = null) { return JsonUtils.FromJson<CIMNetworkSourceDisplayFilter>(json, settings); }

		public override string ToJson(JsonSerializationSettings settings = null) { return JsonUtils.ToJson(this, settings); }
		public new CIMNetworkSourceDisplayFilter Clone() { return ProJsonUtils.Clone(this); }
		#endregion

		#region Binary IO
		/// <summary>
		/// No CLSID is read here, so if the stream was written with writeCLSID true, the GUID must
		/// already have been consumed before this call; the three fields then follow the base data
		/// in the order Serialize writes them.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			this._networkSource = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._visible = BinaryUtil.ReadVariantBool(reader, true);
			this._definitionExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written at most once, ahead of all base data, because the base call is
			// always made with writeCLSID false.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_networkSource, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_visible, writer);
			BinaryUtil.WriteString(_definitionExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Marks this type in the binary stream; Serialize writes it first when writeCLSID is true.
		/// </summary>
		internal static new Guid CLSID { get; } = new Guid(3717271477U, 63496, 16833, 151, 212, 135, 236, 6, 245, 115, 66);
		#endregion
	}
}
