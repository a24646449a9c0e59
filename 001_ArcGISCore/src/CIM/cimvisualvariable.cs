/*
 * Base for visual variables that carries one optional CIMVisualVariableAuthoringInfo object and
 * adds it to the XML, JSON and binary forms of its subclasses. Each override lets the base class
 * handle its own members first and then reads or writes the authoring info, so subclass data
 * follows in the same order.
 */
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines the base visual variable class. 
  /// </summary>  
  public abstract class CIMVisualVariable : CIMObject
  {
    #region XML

		private const string _xml_element_AuthoringInfo = "AuthoringInfo";

		private CIMVisualVariableAuthoringInfo _authoringInfo;
		/// <summary>
		/// Provides information to configure a renderer with this visual 
		/// variable using the Data Driven Pages user interface.
		///</summary>
		public CIMVisualVariableAuthoringInfo AuthoringInfo
		{
			get { return _authoringInfo; }
			set
			{
				_authoringInfo = value;
				RaisePropertyChanged(_xml_element_AuthoringInfo);
			}
		}

		/// <summary>
		/// Returns true when the current element was consumed, giving the base class first chance;
		/// false lets the caller deal with an element that neither level recognizes.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AuthoringInfo)
			{
				_authoringInfo = reader.ReadCIMElement<CIMVisualVariableAuthoringInfo>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_AuthoringInfo, _authoringInfo);
		}
    #endregion

    #region JSON

		private const string _json_property_authoringInfo = "authoringInfo";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_authoringInfo, _authoringInfo, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

		jObject.TrySetCIMObjectMember(_json_property_authoringInfo, ref _authoringInfo, settings);
}
#endregion

		#region Binary

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The as cast leaves the field null when the object read from the stream is of another
			// type.
			_authoringInfo = BinaryUtil.ReadCIMObject(reader) as CIMVisualVariableAuthoringInfo;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Passing false stops the base from writing a class identifier, so only the caller's
			// writeCLSID choice decides whether one appears in the stream.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_authoringInfo, writer);
		}
		#endregion
  }
}
