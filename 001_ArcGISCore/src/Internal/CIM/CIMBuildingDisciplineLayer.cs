/*
 * Stores a building discipline layer's discipline type and the list of its category layers as
 * strings, and copies both to and from XML on top of what the base layer reads and writes; setters
 * raise change notifications, while reading fills the fields directly.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public  class CIMBuildingDisciplineLayer : CIMBaseLayer
  {
		#region XmlNodeConstants
		const string _xml_element_DisciplineType = "DisciplineType";
		const string _xml_element_CategoryLayers = "CategoryLayers";
		#endregion
		private DisciplineType _disciplineType;
		public DisciplineType DisciplineType
		{
			get { return _disciplineType; }
			set
			{
				_disciplineType = value;
				RaisePropertyChanged(_xml_element_DisciplineType);
			}
		}
		private string[] _categoryLayers;
		public string[] CategoryLayers
		{
			get { return _categoryLayers; }
			set
			{
				_categoryLayers = value;
				RaisePropertyChanged(_xml_element_CategoryLayers);
			}
		}
		#region Xml Deserialization
		/// <summary>
		/// Base-class elements win; DisciplineType is read as a basic value and CategoryLayers as a
		/// simple array of strings, and any other name returns false.
		/// </summary>
		protected  override bool ReadXmlElement(XmlReader reader)
		{
      if (base.ReadXmlElement(reader))
        return true;

			if (reader.Name == _xml_element_DisciplineType)
			{
				_disciplineType = reader.ReadBasicElement<DisciplineType>();
				return true;
			}
			if (reader.Name == _xml_element_CategoryLayers)
			{
				_categoryLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			return false;
		}
		#endregion
		#region Xml Serialization
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DisciplineType, _disciplineType);
			writer.WriteArrayElement(_xml_element_CategoryLayers, _categoryLayers);
		}
		/// <summary>
		/// Hides the base FromXml so callers get this type back.
		/// </summary>
		public static new CIMBuildingDisciplineLayer FromXml(string xml)
		{
			return xml.FromXml<CIMBuildingDisciplineLayer>();
		}
		public override string ToXml()
		{
			return this.ToXml<CIMBuildingDisciplineLayer>();
		}
		#endregion
	}
}
