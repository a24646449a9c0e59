/*
 * Holds four settings shared by map series subclasses: an enabled flag, a map frame name, a
 * starting page number and a current page ID. It moves them between fields and three persisted
 * forms: XML elements, a JSON object and a binary stream. Each reader and writer first delegates
 * to the CIMObject base and then handles these four fields in the same fixed order. Property
 * setters raise change notifications. The XML, JSON and binary readers assign the backing fields
 * directly, so loading a series raises no notifications.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMMapSeries : CIMObject
	{
		#region Private Constants
		//
		// Ordered list of xml element names generated in WriteXmlElements(...)
		//
		private const string _xml_element_Enabled = "Enabled";
		private const string _xml_element_MapFrameName = "MapFrameName";
		private const string _xml_element_StartingPageNumber = "StartingPageNumber";
		private const string _xml_element_CurrentPageID = "CurrentPageID";

		// JSON enumeration of properties for this class
        private const string _json_property_enabled = "enabled";
        private const string _json_property_mapFrameName = "mapFrameName";
        private const string _json_property_startingPageNumber = "startingPageNumber";
        private const string _json_property_currentPageID = "currentPageID";
		#endregion

		#region Private Members
		/// <summary>
		/// Initial values are true, 1 and 1; the JSON writer passes the same values (true, 1, 1.0)
		/// as its third argument, so change both places together.
		/// </summary>
		private bool _enabled = true;
		private string _mapFrameName;
		private int _startingPageNumber = 1;
		private long _currentPageID = 1;
		#endregion
		
		protected CIMMapSeries() {}
		
		#region Public Properties
        public bool Enabled
        {
            get { return _enabled; }
			set
			{
				_enabled = value;
				// The XML element constant doubles as the notification name; its text equals the
				// property name, so listeners receive "Enabled".
				RaisePropertyChanged(_xml_element_Enabled);
			}
        }

        public string MapFrameName
        {
            get { return _mapFrameName; }
			set
			{
				_mapFrameName = value;
				RaisePropertyChanged(_xml_element_MapFrameName);
			}
        }

        public int StartingPageNumber
        {
            get { return _startingPageNumber; }
			set
			{
				_startingPageNumber = value;
				RaisePropertyChanged(_xml_element_StartingPageNumber);
			}
        }

        public long CurrentPageID
        {
            get { return _currentPageID; }
			set
			{
				_currentPageID = value;
				RaisePropertyChanged(_xml_element_CurrentPageID);
			}
        }
		#endregion

		#region Xml
		//
		// Enumerate known xml elements for this class.
		//
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element; only names it does not claim
			// fall through to this switch.
			if (base.ReadXmlElement(reader))
				return true;

			switch (reader.Name)
			{
				case _xml_element_Enabled:
					_enabled = XmlReaderExtensions.ReadBasicElement<bool>(reader);
					return true;

				case _xml_element_MapFrameName:
					_mapFrameName = XmlReaderExtensions.ReadBasicElement<string>(reader);
					return true;

				case _xml_element_StartingPageNumber:
					_startingPageNumber = XmlReaderExtensions.ReadBasicElement<int>(reader);
					return true;

				case _xml_element_CurrentPageID:
					_currentPageID = XmlReaderExtensions.ReadBasicElement<long>(reader);
					return true;

				default:
					// An unrecognised name returns false rather than throwing, leaving the caller
					// to decide what to do with the element.
					return false;
			}
		}

		//
		// Persist to Xml
		//
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<bool>(_xml_element_Enabled, _enabled, false);
			writer.WriteElement<string>(_xml_element_MapFrameName, _mapFrameName, false);
			writer.WriteElement<int>(_xml_element_StartingPageNumber, _startingPageNumber, false);
			writer.WriteElement<long>(_xml_element_CurrentPageID, _currentPageID, false);
		}
		#endregion

		#region Json
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
            jObject.AddValueProperty(_json_property_mapFrameName, _mapFrameName, true);
            jObject.AddValueProperty(_json_property_startingPageNumber, _startingPageNumber, 1, settings);
            // The long is written as a double, so values are exact only up to 2^53
            // (9,007,199,254,740,992); beyond that, neighbouring IDs can collapse to the same JSON
            // number.
            jObject.AddValueProperty(_json_property_currentPageID, (double)_currentPageID, 1.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each field is passed by ref, so the helper writes straight into the backing field
			// and bypasses the setter's notification.
			jObject.TrySetSimpleMember(_json_property_enabled, ref _enabled);
			jObject.TrySetSimpleMember(_json_property_mapFrameName, ref _mapFrameName);
			jObject.TrySetSimpleMember(_json_property_startingPageNumber, ref _startingPageNumber);
			jObject.TrySetSimpleMember(_json_property_currentPageID, ref _currentPageID);
		}
		#endregion
		
		#region Binary
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            //Enabled\MapFrameName\StartingPageNumber\CurrentPageID
            _enabled = BinaryUtil.ReadVariantBool(reader, true);
            // These four reads must mirror the write order in Serialize exactly; the name is
            // length-prefixed by character count, then a 4-byte int and an 8-byte long follow.
            _mapFrameName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _startingPageNumber = reader.ReadInt32();
            _currentPageID = reader.ReadInt64();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // False is passed to the base, and this level writes no class id of its own; only the
            // four field values are appended after the base data.
            base.Serialize(writer, false);
			
			//Enabled\MapFrameName\StartingPageNumber\CurrentPageID
            BinaryUtil.WriteVariantBool(_enabled, writer);
            BinaryUtil.WriteString(_mapFrameName, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_startingPageNumber);
            writer.Write(_currentPageID);
        }
		#endregion
	}
}
