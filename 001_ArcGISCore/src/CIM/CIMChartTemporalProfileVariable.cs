using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// One variable of a temporal profile chart: its name, and the symbol and label it is drawn with.
	/// </summary>
	public class CIMChartTemporalProfileVariable : CIMObject
	{
		#region Xml Element Variables - these are used to read and write the CIM format.

		private const string _xml_element_Name = "Name";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_Label = "Label";

		#endregion

		#region JSON Property Name Variables - these are used to write the JSON format. They correspond to the JSON schemas.

		private const string _json_property_name = "name";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_label = "label";

		#endregion

		private string _name = null;
		private CIMSymbolReference _symbol = null;
		private string _label = null;

		#region Public properties

		public string Name
		{
			get { return _name; }
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}

		public CIMSymbolReference Symbol
		{
			get { return _symbol; }
			set { _symbol = value; RaisePropertyChanged(_xml_element_Symbol); }
		}

		public string Label
		{
			get { return _label; }
			set { _label = value; RaisePropertyChanged(_xml_element_Label); }
		}

		#endregion

		#region XML serialization methods

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
				_name = reader.ReadBasicElement<string>();
			else if (reader.Name == _xml_element_Symbol)
				_symbol = reader.ReadCIMElement<CIMSymbolReference>();
			else if (reader.Name == _xml_element_Label)
				_label = reader.ReadBasicElement<string>();
			else
				return false;

			return true;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_Symbol, _symbol);
			writer.WriteElement(_xml_element_Label, _label);
		}

		public static new CIMChartTemporalProfileVariable FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMChartTemporalProfileVariable>(xml);
		}

		public override string ToXml()
		{
			return this.ToXml<CIMChartTemporalProfileVariable>();
		}

		#endregion

		#region JSON serialization methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			jObject.AddValueProperty(_json_property_label, _label, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
		}

		public static new CIMChartTemporalProfileVariable FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTemporalProfileVariable>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion
	}
}
