#pragma warning disable 1591
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ArcGIS.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal;
using ArcGIS.Core.Internal;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// TIN layer.
  /// </summary>
  public  class CIMTinLayer : CIMBaseLayer
  {
		/// <summary>
		/// The XML element names double as the property-change names raised by the setters.
		/// </summary>
		private const string _xml_element_DataConnection = "DataConnection";
		private const string _xml_element_DisplayField = "DisplayField";
		private const string _xml_element_Renderers = "Renderers";
		private const string _xml_element_ScaleSymbols = "ScaleSymbols";

		private const string _json_property_dataConnection = "dataConnection";
		private const string _json_property_displayField = "displayField";
		private const string _json_property_renderers = "renderers";
		private const string _json_property_scaleSymbols = "scaleSymbols";

		#region Backing Fields

		private CIMDataConnection _dataConnection;
		private string _displayField;
		/// <summary>
		/// The array is typed to the shared renderer base, so it can hold any of the renderer
		/// types, each restored through its own type information.
		/// </summary>
		private CIMTinRenderer[] _renderers;
		private bool _scaleSymbols;

		#endregion

		#region Properties

		/// <summary>
		/// CIMDataConnection that represents the connection to a data set.
		/// </summary>
		public CIMDataConnection DataConnection
		{
			get
			{
				return _dataConnection;
			}
			set
			{
				_dataConnection = value;
				RaisePropertyChanged(_xml_element_DataConnection);
			}
		}

		/// <summary>
		/// String representing the name of the field to display.
		/// </summary>
		public string DisplayField
		{
			get
			{
				return _displayField;
			}
			set
			{
				_displayField = value;
				RaisePropertyChanged(_xml_element_DisplayField);
			}
		}

		/// <summary>
		/// Mandatory renderer(s) to use to draw the layer.
		/// </summary>
		public CIMTinRenderer[] Renderers
		{
			get
			{
				return _renderers;
			}
			set
			{
				// The documentation calls renderers mandatory, but this setter accepts null and an
				// empty array without checking.
				_renderers = value;
				RaisePropertyChanged(_xml_element_Renderers);
			}
		}

		/// <summary>
		/// Use a scale based adjustment for symbol sizes
		/// with the Symbol's UseRealWorldSymbolSizes property.
		/// </summary>
		public bool ScaleSymbols
		{
			get
			{
				return _scaleSymbols;
			}
			set
			{
				_scaleSymbols = value;
				RaisePropertyChanged(_xml_element_ScaleSymbols);
			}
		}

		#endregion

		#region ToXml
		/// <summary>
		/// Reads an xml element
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>true if successful. False otherwise</returns>
		/// <exception cref="ArgumentNullException">if a required element is not present</exception>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_DataConnection)
			{
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_DisplayField)
			{
				_displayField = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Renderers)
			{
				// Array elements are read by the shared base type; each element's concrete type is
				// resolved by the reader helper.
				_renderers = reader.ReadCIMArrayElement<CIMTinRenderer>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleSymbols)
			{
				_scaleSymbols = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes xml element
		/// </summary>
		/// <param name="writer">xml writer</param>
		/// <exception cref="ArgumentNullException">if a required element is not set</exception>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection, false);
			writer.WriteElement<string>(_xml_element_DisplayField, _displayField, false);
			writer.WriteArrayElement<CIMTinRenderer>(_xml_element_Renderers, _renderers, false);
			writer.WriteElement<bool>(_xml_element_ScaleSymbols, _scaleSymbols, false);
		}
		#endregion ToXml

		#region ToJson
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
			jObject.AddValueProperty(_json_property_displayField, _displayField, true);
			jObject.AddCIMObjectArrayProperty(_json_property_renderers, _renderers, settings);
			// False is passed as the default, presumably so the flag can be omitted when false;
			// loading it then keeps the field at false.
			jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, false, settings);
		}
		
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember<CIMDataConnection>(_json_property_dataConnection, ref _dataConnection, settings);
			jObject.TrySetSimpleMember<string>(_json_property_displayField, ref _displayField);
			jObject.TrySetCIMObjectArrayMember<CIMTinRenderer>(_json_property_renderers, ref _renderers, settings);
			jObject.TrySetSimpleMember<bool>(_json_property_scaleSymbols, ref _scaleSymbols);
		}
		
		/// <summary>
		/// Converts a json-serialized TINLayer to a TINLayer
		/// </summary>
		/// <param name="json">json-serialization of a TINLayer</param>
		/// <param name="settings">settings to tweak the deserialization process</param>
		/// <returns>The corresponding typed-object</returns>
		public static CIMTinLayer FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMTinLayer>(json, settings);

		/// <summary>
		/// Returns a json string that represents the CIMTinLayer
		/// </summary>
		/// <param name="settings">settings to tweak the serialization process</param>
		/// <returns>The json-serialized form of the CIMTinLayer</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		#endregion ToJson

		#region Clone
		/// <summary>
		/// Creates a clone of the current object.
		/// </summary>
		/// <returns>An object clone.</returns>
		public CIMTinLayer Clone()
		{
			return (CIMTinLayer)ProJsonUtils.Clone(this);
		}
		#endregion Clone

		#region ToBinary
		internal static Guid CLSID { get; } = new Guid(2429444967, 23621, 19453, 174, 82, 143, 245, 226, 19, 31, 101);

		/// <summary>
		/// The read order must match Serialize exactly: base data, data connection, display field,
		/// renderers, then the scale flag.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_dataConnection = reader.ReadCIMObject() as CIMDataConnection;
			_displayField = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The renderer array is filled through a ref parameter rather than by assignment, so
			// the helper decides what the field holds for an empty or absent array.
			BinaryUtil.ReadCIMObjectArray<CIMTinRenderer>(ref _renderers, reader);
			_scaleSymbols = reader.ReadVariantBool(true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteString(_displayField, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Each renderer in the array is written by the shared helper, so their concrete types
			// can be restored on read.
			BinaryUtil.WriteCIMObjectArray<CIMTinRenderer>(_renderers, writer);
			BinaryUtil.WriteVariantBool(_scaleSymbols, writer);
		}
		#endregion ToBinary

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CIMTinLayer()
		{
		}
  }
}
#pragma warning restore 1591
