using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Data;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// An enclosing grid-line tab around a hand-one row or column of a table frame.
  /// </summary>
  public partial class CIMContiguousTabGridLine : CIMTabGridLine
  {
		// constants used for xml serialization
		private const string _xml_element_ContiguousTab = "ContiguousTab";

		// constants used for JSON serialization
		private const string _json_property_contiguousTab = "contiguousTab";
		// members of the class
		private ContiguousTabType _contiguousTab;

		/// <summary>
		/// The type of tab.
		/// </summary>
		public ContiguousTabType ContiguousTab
		{
			get { return _contiguousTab; }
			set
			{
				_contiguousTab = value;
				RaisePropertyChanged(_xml_element_ContiguousTab);
			}
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ContiguousTab)
			{
				this._contiguousTab = reader.ReadBasicElement<ContiguousTabType>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<ContiguousTabType>(_xml_element_ContiguousTab, this._contiguousTab);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The value is always written by name, with no default check. It is read back with
			// TrySetEnumMember, so member names must stay stable.
			jObject[_json_property_contiguousTab] = this._contiguousTab.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_contiguousTab, ref this._contiguousTab);
		}
		
		// End of Generated Code 
		/// <summary>	
		/// Creates a CIMContiguousTabGridLine from a string containing JSON.
		/// </summary>
		/// <param name="json">A string containing JSON.</param>
		/// <param name="settings">The JsonDeserializationSettings to use when creating the CIMContiguousTabGridLine.</param>
		/// <returns>A CIMContiguousTabGridLine.</returns> 
		public static CIMContiguousTabGridLine FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMContiguousTabGridLine>(settings);
		}

		/// <summary>	
		/// Returns JSON for CIMContiguousTabGridLine.
		/// </summary>
		/// <param name="settings">The JsonSerializationSettings to use when serializing CIMContiguousTabGridLine.</param>
		/// <returns>JSON representation of CIMContiguousTabGridLine</returns> 
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns a copy of CIMContiguousTabGridLine.
		/// </summary>
		/// <returns>Copy of CIMContiguousTabGridLine.</returns>
		public CIMContiguousTabGridLine Clone()
		{
			return this.Clone<CIMContiguousTabGridLine>();
		}
 
		/// <summary>
		/// Binary identifier for this class, written only when the caller asks for it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("2F9D8E19-BF36-4CD3-B80A-8A1760526121");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The integer read here is cast without validation, and the stream must hold exactly
			// one Int32 after the base fields.
			this._contiguousTab = (ContiguousTabType)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the class identifier from being repeated by the base. Only the
			// tab type integer follows.
			base.Serialize(writer, false);
			writer.Write((int)this._contiguousTab);
		}

	}
}
