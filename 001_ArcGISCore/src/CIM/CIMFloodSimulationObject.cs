using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Base class for FloodSimulationObjects.
	/// Subclasses are: <see cref="CIMBoundary"/>, <see cref="CIMFixedObstruction"/>, <see cref="CIMSimulationPoint"/>, <see cref="CIMSimulationPolygon"/>, <see cref="CIMSimulationPolyline"/>
	/// </summary>
	public abstract class CIMFloodSimulationObject : CIMObject
	{
		#region Xml Element Constants
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Visible = "Visible";
		#endregion

		#region Json Property Constants
		private const string _json_property_name = "name";
		private const string _json_property_visible = "visible";
		#endregion

		private string _name;
		/// <summary>
		/// Stays true when the XML element or JSON member is absent, so older or trimmed data loads
		/// as visible.
		/// </summary>
		private bool _visible = true;

		/// <summary>
		/// The name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				// The XML element name is reused as the property name for change notification, so
				// renaming the constant also changes the notified name.
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		/// <summary>
		/// Denotes whether the simulation object is displayed in the scene.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}

		/// <summary>
		/// Reads the next element if it is an element that this object is responsible for deserializing.</summary>
		/// <param name="reader"><see cref="XmlReader"/> to read XML from.</param>
		/// <remarks>This method is called to read properties that are defined on a derived class.
		/// If this method consumes the element at the reader's current position, it should return true. Otherwise it should return false.</remarks>
		/// <returns>True if the reader has consumed an element, false if it has not.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				// Assigns the field directly, so loading raises no property-changed notifications.
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				_visible = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the XML elements to an XML writer.
		/// </summary>
		/// <param name="writer">The XML writer</param>
		/// <remarks>This method is called to write the subclass's XML to the XML writer. <seealso cref="ReadXmlElement"/></remarks>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name);
			writer.WriteElement(_xml_element_Visible, _visible);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name);
			jObject.AddValueProperty(_json_property_visible, _visible, true, settings);

		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
		}

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Read order must match Serialize: base fields, then name, then visibility; any change
			// must be made on both sides.
			_name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_visible = reader.ReadVariantBool();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The base part is written with false whatever writeCLSID holds.
			base.Serialize(writer, false);
			// Written with a character-count prefix, matching the read in Deserialize.
			_name.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
			_visible.WriteVariantBool(writer);
		}
	}
}
