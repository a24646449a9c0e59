/*
 * Holds the settings of a chart legend: whether the legend and its title are shown, the title
 * string, its alignment, a value format string, and text properties for the entries and for the
 * title. Each property setter stores its field and raises a change notification under the member's
 * name. The seven fields move through XML (ReadXmlElement/WriteXmlElements), JSON (the JObject
 * Serialize/Deserialize pair) and a binary stream (the BinaryWriter/BinaryReader pair). Each
 * format handles the base class first and then these fields in the same fixed order, and the
 * readers assign the fields directly, so loading raises no notifications.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMChartLegend : CIMObject
	{
		#region Element/member name constants
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_Title = "Title";
		private const string _xml_element_ShowTitle = "ShowTitle";
		private const string _xml_element_Alignment = "Alignment";
		private const string _xml_element_ValueFormat = "ValueFormat";
		private const string _xml_element_LegendText = "LegendText";
		private const string _xml_element_LegendTitle = "LegendTitle";
		#endregion

		/// <summary>
		/// Type identifier that binary Serialize writes ahead of the fields when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2373263206u, 28820, 17526, 175, 21, 151, 92, 175, 189, 222, 214);

		public CIMChartLegend()
		{
		}

		/// <summary>
		/// Defaults to true, which is also the default JSON Serialize passes for this member, so
		/// change both together.
		/// </summary>
		private bool _visible = true;

		public bool Visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				this._visible = value;
				// The notification is raised on every assignment, even when the value is
				// unchanged, and it uses the XML element name.
				this.RaisePropertyChanged(_xml_element_Visible);
			}
		}

		private string _title;

		public string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				this._title = value;
				this.RaisePropertyChanged(_xml_element_Title);
			}
		}

		/// <summary>
		/// Defaults to true, matching the default passed for showTitle in JSON Serialize.
		/// </summary>
		private bool _showTitle = true;

		public bool ShowTitle
		{
			get
			{
				return this._showTitle;
			}
			set
			{
				this._showTitle = value;
				this.RaisePropertyChanged(_xml_element_ShowTitle);
			}
		}

		/// <summary>
		/// Defaults to Right. JSON Serialize passes no default for this member and always writes it
		/// as the enum name.
		/// </summary>
		private ChartLegendAlignment _alignment = ChartLegendAlignment.Right;

		public ChartLegendAlignment Alignment
		{
			get
			{
				return this._alignment;
			}
			set
			{
				this._alignment = value;
				this.RaisePropertyChanged(_xml_element_Alignment);
			}
		}

		private string _valueFormat;

		public string ValueFormat
		{
			get
			{
				return this._valueFormat;
			}
			set
			{
				this._valueFormat = value;
				this.RaisePropertyChanged(_xml_element_ValueFormat);
			}
		}

		/// <summary>
		/// Text properties for the legend entries; this stays null until it is set or loaded.
		/// </summary>
		private CIMChartTextProperties _legendText;

		public CIMChartTextProperties LegendText
		{
			get
			{
				return this._legendText;
			}
			set
			{
				this._legendText = value;
				this.RaisePropertyChanged(_xml_element_LegendText);
			}
		}

		/// <summary>
		/// Shares the CIMChartTextProperties type with LegendText but is stored, serialized and
		/// notified separately.
		/// </summary>
		private CIMChartTextProperties _legendTitle;

		public CIMChartTextProperties LegendTitle
		{
			get
			{
				return this._legendTitle;
			}
			set
			{
				this._legendTitle = value;
				this.RaisePropertyChanged(_xml_element_LegendTitle);
			}
		}


		#region XML Serialization

		/// <summary>
		/// Returns true when the element was consumed. The base class is tried first, and an
		/// unknown name returns false without reading anything. The names are all distinct, so the
		/// order of the checks does not matter.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// The general call pattern is: if (<parent>.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_Visible)
			{
				this._visible = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Title)
			{
				this._title = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowTitle)
			{
				this._showTitle = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Alignment)
			{
				// The alignment enum is read through the basic-element reader, so its text has to
				// match what WriteElement emits for the enum.
				this._alignment = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ChartLegendAlignment>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ValueFormat)
			{
				this._valueFormat = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LegendText)
			{
				this._legendText = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartTextProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LegendTitle)
			{
				this._legendTitle = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIM.CIMChartTextProperties>(reader);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the base elements first, then all seven members under the same names that
		/// ReadXmlElement tests.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Call base const in case the parent needs to write header info

			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Visible, this._visible);
			writer.WriteElement(_xml_element_Title, this._title);
			writer.WriteElement(_xml_element_ShowTitle, this._showTitle);
			writer.WriteElement(_xml_element_Alignment, this._alignment);
			writer.WriteElement(_xml_element_ValueFormat, this._valueFormat);
			writer.WriteElement(_xml_element_LegendText, this._legendText);
			writer.WriteElement(_xml_element_LegendTitle, this._legendTitle);
		}

		#endregion

		#region JSON Serialization

		#region Element/member name constants

		private const string _json_property_visible = "visible";
		private const string _json_property_title = "title";
		private const string _json_property_showTitle = "showTitle";
		private const string _json_property_alignment = "alignment";
		private const string _json_property_valueFormat = "valueFormat";
		private const string _json_property_legendText = "legendText";
		private const string _json_property_legendTitle = "legendTitle";

		#endregion


		/// <summary>
		/// The base properties come first. Both booleans pass true as their default, matching their
		/// field initializers.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_visible, this._visible, true, settings);
			jObject.AddValueProperty(_json_property_title, this._title, true);
			jObject.AddValueProperty(_json_property_showTitle, this._showTitle, true, settings);
			// Written unconditionally as the enum member name, so renaming a ChartLegendAlignment
			// member changes the JSON text.
			jObject[_json_property_alignment] = this._alignment.ToString();
			jObject.AddValueProperty(_json_property_valueFormat, this._valueFormat, true);
			jObject.AddCIMObjectProperty(_json_property_legendText, this._legendText, settings);
			jObject.AddCIMObjectProperty(_json_property_legendTitle, this._legendTitle, settings);
		}

		/// <summary>
		/// Reads the same property names that Serialize writes. Alignment uses TrySetEnumMember
		/// because it is stored as a name string.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_visible, ref this._visible);
			jObject.TrySetSimpleMember(_json_property_title, ref this._title);
			jObject.TrySetSimpleMember(_json_property_showTitle, ref this._showTitle);
			jObject.TrySetEnumMember(_json_property_alignment, ref this._alignment);
			jObject.TrySetSimpleMember(_json_property_valueFormat, ref this._valueFormat);
			jObject.TrySetCIMObjectMember(_json_property_legendText, ref this._legendText, settings);
			jObject.TrySetCIMObjectMember(_json_property_legendTitle, ref this._legendTitle, settings);
		}

		/// <summary>
		/// Static factory typed to this class. The settings argument may be left null.
		/// </summary>
		public static CIMChartLegend FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartLegend>(json, settings);
		}

		public override String ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Cloning

		public CIMChartLegend Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// The field order must mirror Serialize below exactly, or every later read is misaligned.
		/// No CLSID is read here, so it must already have been consumed before this runs.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			this._visible = Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			this._title = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			this._showTitle = Internal.CIM.BinaryUtil.ReadVariantBool(reader);
			// Cast without a range check, so an unknown number becomes an alignment value with no
			// named member.
			this._alignment = (ChartLegendAlignment)reader.ReadInt32();
			this._valueFormat = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// If the stored object is of another type, the as cast turns it into null instead of
			// throwing.
			this._legendText = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartTextProperties;
			this._legendTitle = Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIM.CIMChartTextProperties;
		}

		/// <summary>
		/// Writes the CLSID only when asked, then calls the base with writeCLSID set to false, then
		/// writes the fields in the order Deserialize reads them.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, Boolean writeCLSID = true)
		{
			if (writeCLSID) Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			Internal.CIM.BinaryUtil.WriteVariantBool(this._visible, writer);
			Internal.CIM.BinaryUtil.WriteString(this._title, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			Internal.CIM.BinaryUtil.WriteVariantBool(this._showTitle, writer);
			// Stored as the enum's underlying Int32, so renumbering ChartLegendAlignment changes
			// the binary data, while renaming its members does not.
			writer.Write(Convert.ToInt32(this._alignment));
			Internal.CIM.BinaryUtil.WriteString(this._valueFormat, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._legendText, writer);
			Internal.CIM.BinaryUtil.WriteCIMObject(this._legendTitle, writer);
		}

		#endregion
	}

}
