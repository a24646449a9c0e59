/*
 * Abstract base for calculators attached to a statistical data collection, adding only a Name that
 * is carried through XML, JSON and binary forms after the CIMObject base data. Subclasses call
 * these methods first from their own overrides, so the Name always comes before subclass members
 * in every written form.
 */
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
		/// <summary>
		/// Base type for calculators that Apply to CIMStatisticalDataCollection.
		/// </summary>
	public abstract class CIMStatisticalDataCollectionCalculator: CIMObject
	{
		#region Members

		public string Name
		{
			get { return _name; }
			set 
			{
				_name = value; 
				RaisePropertyChanged(_xml_element_Name);
			}
		}
 
		#endregion

		#region XML Serialization
		private const string _xml_element_Name = "Name";

		/// <summary>
		/// Returns true once the base or the Name check consumes the element, which lets a subclass
		/// override stop before testing its own names.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		} 

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_Name, _name);
		}
		#endregion

		#region Json Serialization
		private const string _json_property_name = "name";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);

		}
		#endregion

		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Defines no CLSID and ignores writeCLSID, so any identifier must be written by the
		/// concrete subclass before it calls this method. It always passes false to its own base.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID=true)
		{
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion

		#region Private Properties

		private string _name = null;

		#endregion
	}

}
