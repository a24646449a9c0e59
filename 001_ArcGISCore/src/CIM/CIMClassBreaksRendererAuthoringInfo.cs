using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Concurrent;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using Guid = System.Guid;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Type representing the class breaks renderer.
  /// </summary>
  public class CIMClassBreaksRendererAuthoringInfo: CIMRendererAuthoringInfo
	{

		#region Constructors

		/// <summary>
		/// Creates a new instance of CIMClassBreaksRendererAuthoringInfo
		/// </summary>
		public CIMClassBreaksRendererAuthoringInfo()
		{
		}

		/// <summary>
		/// Class id written ahead of the binary form to identify this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xDF40F4DD, 0x42AE, 0x43F7, 0x9A, 0x95, 0x1A, 0x43, 0xAD, 0x91, 0x3C, 0x54);
		#endregion

		#region Properties
		#region NumberOfHistogramBins

		private const string _xml_element_NumberOfHistogramBins = "NumberOfHistogramBins";
		private const string _json_property_numberOfHistogramBins = "numberOfHistogramBins";
		private int _numberOfHistogramBins = 10;
		/// <summary>
		/// Specifies the number of bins to use when the histogram is visible in the UI. This member is not used in annotations.
		/// </summary>
		public int NumberOfHistogramBins
		{
			get
			{
				return _numberOfHistogramBins;
			}
			set
			{
				_numberOfHistogramBins = value;
                // The notice reuses the XML element name as the property name, which equals the
                // public property name.
                RaisePropertyChanged(_xml_element_NumberOfHistogramBins);
			}
		}
		#endregion
		#region TemplateSymbol

		private const string _xml_element_TemplateSymbol = "TemplateSymbol";
		private const string _json_property_templateSymbol = "templateSymbol";
		private CIMSymbolReference _templateSymbol;
		/// <summary>
		/// Defines the symbol used at render time if the field value is unmatched by a class break or by the default value. The symbol will reside in the unclassified portion of the renderer. This member  is not used in annotations.
		/// </summary>
		public CIMSymbolReference TemplateSymbol
		{
			get
			{
				return _templateSymbol;
			}
			set
			{
				_templateSymbol = value;
                RaisePropertyChanged(_xml_element_TemplateSymbol);
			}
		}
		#endregion
		#endregion
		/// <summary>
		/// Read contents from xml reader
		/// </summary>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are handled first; only names the base does not claim reach the checks
			// below.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_NumberOfHistogramBins)
			{
				// Assigns the field directly so loading raises no property change notices.
				_numberOfHistogramBins = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TemplateSymbol)
			{
				_templateSymbol = XmlReaderExtensions.ReadCIMElement<CIMSymbolReference>(reader);
				return true;
			}
			// Returning false marks the element as unrecognized for the caller.
			return false;
		}
		/// <summary>
		/// Write contents to xml writer
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_NumberOfHistogramBins, _numberOfHistogramBins, false);
			XmlWriterExtensions.WriteElement<CIMSymbolReference>(writer, _xml_element_TemplateSymbol, _templateSymbol, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The value 10 matches the field initializer; the shown call passes it as a default,
			// so a reader that skips the property still ends up with the same 10 bins.
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_numberOfHistogramBins, _numberOfHistogramBins, 10, settings);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_templateSymbol, _templateSymbol, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// A missing property leaves the current value, so the default of 10 survives input
			// that omits it.
			JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_numberOfHistogramBins, ref _numberOfHistogramBins);
			JsonUtils.TrySetCIMObjectMember<CIMSymbolReference>(jObject, _json_property_templateSymbol, ref _templateSymbol, settings);
		}
		/// <summary>
		/// Create an instance of this type from a JSON string.
		/// </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings">An optional <see cref="JsonDeserializationSettings" /> object used to control the conversion from JSON.</param>
		/// <returns>A new instance of this type.</returns>
		public static CIMClassBreaksRendererAuthoringInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMClassBreaksRendererAuthoringInfo>(json, settings);
		}
		/// <summary>
		/// Create a JSON string representation of this object.
		/// </summary>
	  	/// <param name="settings">An optional <see cref="JsonSerializationSettings" /> object used to control the conversion to JSON.</param>
		/// <returns>A JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMClassBreaksRendererAuthoringInfo Clone()
		{
		   // The copy goes through a JSON round trip, so only members written by Serialize carry
		   // over.
		   return ProJsonUtils.Clone<CIMClassBreaksRendererAuthoringInfo>(this);
		}

		#region Binarization

		/// <summary>
		/// Reads the fields in exactly the order Serialize writes them, after the base fields;
		/// reordering either side corrupts every stream written before the change.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			_numberOfHistogramBins = reader.ReadInt32();
			// A stored object that is not a CIMSymbolReference becomes null here rather than
			// throwing.
			_templateSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
		}

		/// <summary>
		/// Writes the type GUID only for the outermost call; base is passed false so a nested class
		/// id is never written, and the fields follow the base fields in the same order Deserialize
		/// reads them back.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
					BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(_numberOfHistogramBins);
			BinaryUtil.WriteCIMObject(_templateSymbol, writer);
		}

		#endregion

	}
}
