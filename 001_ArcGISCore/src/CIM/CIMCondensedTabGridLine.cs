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
  public partial class CIMCondensedTabGridLine : CIMTabGridLine
  {
		// constants used for xml serialization
		private const string _xml_element_Width = "Width";
		private const string _xml_element_CondensedTab = "CondensedTab";

		// constants used for JSON serialization
		private const string _json_property_width = "width";
		private const string _json_property_condensedTab = "condensedTab";
		// members of the class
		private double _width = 1.0;
		private CondensedTabType _condensedTab = CondensedTabType.Rectangle;

		/// <summary>
		/// The width of the vertical lines.
		/// </summary>
		public double Width
		{
			get { return _width; }
			set
			{
				_width = value;
				RaisePropertyChanged(_xml_element_Width);
			}
		}

		/// <summary>
		/// The type of tab.
		/// </summary>
		public CondensedTabType CondensedTab
		{
			get { return _condensedTab; }
			set
			{
				_condensedTab = value;
				RaisePropertyChanged(_xml_element_CondensedTab);
			}
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Width)
			{
				this._width = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_CondensedTab)
			{
				this._condensedTab = reader.ReadBasicElement<CondensedTabType>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<double>(_xml_element_Width, this._width);
			writer.WriteElement<CondensedTabType>(_xml_element_CondensedTab, this._condensedTab);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_width, this._width, defaultValue: 1.0, settings);
			// The enum is stored in JSON as its name, not its number. Renaming a CondensedTabType
			// member therefore breaks reading older JSON, while the binary format stores the
			// integer.
			jObject[_json_property_condensedTab] = this._condensedTab.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_width, ref this._width);
			// An enum reader is used because the value was written as its name.
			jObject.TrySetEnumMember(_json_property_condensedTab, ref this._condensedTab);
		}
		
		// End of Generated Code 
		/// <summary>	
		/// Creates a CIMCondensedTabGridLine from a string containing JSON.
		/// </summary>
		/// <param name="json">A string containing JSON.</param>
		/// <param name="settings">The JsonDeserializationSettings to use when creating the CIMCondensedTabGridLine.</param>
		/// <returns>A CIMCondensedTabGridLine.</returns> 
		public static CIMCondensedTabGridLine FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMCondensedTabGridLine>(settings);
		}

		/// <summary>	
		/// Returns JSON for CIMCondensedTabGridLine.
		/// </summary>
		/// <param name="settings">The JsonSerializationSettings to use when serializing CIMCondensedTabGridLine.</param>
		/// <returns>JSON representation of CIMCondensedTabGridLine</returns> 
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns a copy of CIMCondensedTabGridLine.
		/// </summary>
		/// <returns>Copy of CIMCondensedTabGridLine.</returns>
		public CIMCondensedTabGridLine Clone()
		{
			return this.Clone<CIMCondensedTabGridLine>();
		}
 
		internal static Guid CLSID { get; } = new Guid("1D11BE40-DC6B-499F-B063-FA8C17556E4E");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			this._width = reader.ReadDouble();
			// The enum travels as a raw Int32 with no range check, so any integer value is cast
			// into CondensedTabType as is.
			this._condensedTab = (CondensedTabType)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false writes the base fields without a second class identifier. The width
			// double and the tab integer follow in that order.
			base.Serialize(writer, false);
			writer.Write(this._width);
			// The integer value of the enum is written, so renumbering CondensedTabType members
			// changes the meaning of stored binary data.
			writer.Write((int)this._condensedTab);
		}

	}
}
