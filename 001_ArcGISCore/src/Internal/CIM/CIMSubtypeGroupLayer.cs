/*
 * Adds a list of subtype layers, held as strings, to a basic feature layer and carries that list
 * through XML after the base elements; setting SubtypeLayers raises a change notification, while
 * reading it does not.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public  class CIMSubtypeGroupLayer : CIMBasicFeatureLayer
  {
		#region XmlNodeConstants
		const string _xml_element_SubtypeLayers = "SubtypeLayers";
		#endregion
		private string[] _subtypeLayers;
		public string[] SubtypeLayers
		{
			get { return _subtypeLayers; }
			set
			{
				_subtypeLayers = value;
				RaisePropertyChanged(_xml_element_SubtypeLayers);
			}
		}
		#region Xml Deserialization
		/// <summary>
		/// Only SubtypeLayers is handled here, read as a simple array of strings; any element the
		/// base also rejects returns false.
		/// </summary>
		protected  override bool ReadXmlElement(XmlReader reader)
		{
      if (base.ReadXmlElement(reader))
        return true;

			if (reader.Name == _xml_element_SubtypeLayers)
			{
				_subtypeLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			return false;
		}
		#endregion
		#region Xml Serialization
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_SubtypeLayers, _subtypeLayers);
		}
		public static new CIMSubtypeGroupLayer FromXml(string xml)
		{
			return xml.FromXml<CIMSubtypeGroupLayer>();
		}
		public override string ToXml()
		{
			return this.ToXml<CIMSubtypeGroupLayer>();
		}
		#endregion
	}
}
