using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using Newtonsoft.Json.Linq;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// One graphic inside a marker: a geometry drawn with a symbol, plus an optional text string
	/// and primitive name. Unlike the abstract bases, it has its own class id for the binary form.
	/// </summary>
	public class CIMMarkerGraphic : CIMObject
	{
		private const string _xml_element_Geometry = "Geometry";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_TextString = "TextString";
		private const string _xml_element_PrimitiveName = "PrimitiveName";

		#region private members

		private const string _json_property_geometry	= "geometry";
		private const string _json_property_symbol	= "symbol";
		private const string _json_property_textString	= "textString";
		private const string _json_property_primitiveName	= "primitiveName";
		#endregion
		#region xml/json
		private ArcGIS.Core.Geometry.Geometry _geometry;
		private CIMSymbol _symbol;
		private string _textString;
		private string _primitiveName;
		#endregion

		/// <summary>
		/// Written ahead of the binary data when writeCLSID is true, so changing it changes the
		/// bytes of every graphic saved that way.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("b1f8d3e7-dc7a-4263-ab18-f669b1b5c326");

		/// <summary>
		/// Gets/sets the geometry for the marker graphic (MapPoint).
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Geometry
		{
			set
			{
				_geometry = value;
				RaisePropertyChanged(_xml_element_Geometry);
			}
			get
			{
				return  _geometry;
			}
		}
		/// <summary>
		/// Gets/sets the symbol for the marker graphic.
		/// </summary>
		public CIMSymbol Symbol
		{
			set
			{
				_symbol = value;
				RaisePropertyChanged(_xml_element_Symbol);
			}
			get
			{
				return  _symbol;
			}
		}
		/// <summary>
		/// Gets/sets the text string of the marker graphic.
		/// </summary>
		public string TextString
		{
			set
			{
				_textString = value;
				RaisePropertyChanged(_xml_element_TextString);
			}
			get
			{
				return  _textString;
			}
		}
		/// <summary>
		/// Gets/sets the marker graphic's primitive name.
		/// </summary>
		public string PrimitiveName
		{
			set
			{
				_primitiveName = value;
				RaisePropertyChanged(_xml_element_PrimitiveName);
			}
			get
			{
				return  _primitiveName;
			}
		}
		#region Methods

		/// <summary>
		/// Read xml element override.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns>true if read</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Geometry)
			{
				// Read as the general Geometry type; nothing here limits it to a MapPoint.
				_geometry = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Geometry>();
				return true;
			}
			if (reader.Name == _xml_element_Symbol)
			{
				_symbol = reader.ReadCIMElement<CIMSymbol>();
				return true;
			}
			if (reader.Name == _xml_element_TextString)
			{
				_textString = reader.ReadBasicElement<string>();
				// Strings read through ReadBasicElement; a missing element leaves the field
				// unchanged, null by default.
				return true;
			}
			if (reader.Name == _xml_element_PrimitiveName)
			{
				_primitiveName = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write xml elements override.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteGeometryElement(_xml_element_Geometry, _geometry);

			writer.WriteElement(_xml_element_Symbol, _symbol);

			writer.WriteElement(_xml_element_TextString, _textString);

			writer.WriteElement(_xml_element_PrimitiveName, _primitiveName);
		}

		/// <summary>
		/// Serialize the object to Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddExternalObjectProperty(_json_property_geometry, _geometry, settings);

			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);

			jObject.AddValueProperty(_json_property_textString, _textString, true);

			jObject.AddValueProperty(_json_property_primitiveName, _primitiveName, true);
		}

		/// <summary>
		/// Deserialize the object from Json.
		/// </summary>
		/// <param name="jObject">The JObject defining the object.</param>
		/// <param name="settings">The JsonSerializerSettings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetExternalObjectMember(_json_property_geometry, ref _geometry);

			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);

			jObject.TrySetSimpleMember(_json_property_textString, ref _textString);

			jObject.TrySetSimpleMember(_json_property_primitiveName, ref _primitiveName);

		}

		/// <summary>
		/// Deserialize a CIMMarkerGraphic from a Json string.
		/// </summary>
		/// <param name="json">The Json encoded string.</param>
		/// <param name="settings">The JsonDeserializationSettings.</param>
		/// <returns></returns>
		public static CIMMarkerGraphic FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The settings argument may be left null, since null is its declared default.
			return JsonUtils.FromJson<CIMMarkerGraphic>(json, settings);
		}

		/// <summary>
		/// Write object to a Json string.
		/// </summary>
		/// <param name="settings">The serialization settings.</param>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a new instance of CIMMarkerGraphic with the same properties.
		/// </summary>
		public CIMMarkerGraphic Clone()
		{
			return ProJsonUtils.Clone<CIMMarkerGraphic>(this);
		}

		/// <summary>
		/// Deserialize the object from a BinaryReader.
		/// </summary>
		/// <param name="reader">The BinaryReader.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// No class id is read here, so the reader must already be past any id that Serialize
			// wrote. The remaining order must mirror Serialize.
			base.Deserialize(reader);
			BinaryUtil.ReadGeometry(ref _geometry, reader);
			// If the object read is not a CIMSymbol, the 'as' cast leaves the symbol null.
			_symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbol;
			// Strings are prefixed by character count, and both sides must use the same
			// StringSizeType or the following fields misalign.
			_textString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_primitiveName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

		} // Deserialize

		/// <summary>
		/// Serialize the object to a BinaryWriter.
		/// </summary>
		/// <param name="writer">The BinaryWriter.</param>
		/// <param name="writeCLSID">if set to <c>true</c> [CLSID written].</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The id goes first and only when asked for, so the outermost call writes a single id.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// False stops the base from writing an id a second time.
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry(_geometry, writer);
			BinaryUtil.WriteCIMObject(_symbol, writer);
			BinaryUtil.WriteString(_textString, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_primitiveName, writer, BinaryUtil.StringSizeType.CharacterCount);

		} // Serialize
		#endregion
	}
}
