/*
 * Abstract feature reduction that adds aggregate fields and popup information to what
 * CIMFeatureReduction carries. Each format handles the base first, then the field array, then the
 * popup. It has no CLSID, so its binary Serialize writes no Guid and passes false to the base
 * whatever writeCLSID holds.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMAggregationFeatureReduction : CIMFeatureReduction
	{
		#region Xml Element Name Constants

		private const string _xml_element_Fields = @"Fields";
		private const string _xml_element_PopupInfo = @"PopupInfo";

		#endregion

		#region Private Fields

		private CIMAggregateField[] _fields;
		private CIMPopupInfo _popupInfo;
		#endregion

		#region Public Properties

		/// <exclude/>
		public CIMAggregateField[] Fields
		{
			get { return _fields; }
			set { _fields = value; RaisePropertyChanged(_xml_element_Fields); }
		}

		/// <exclude/>
		public CIMPopupInfo PopupInfo
		{
			get { return _popupInfo; }
			set { _popupInfo = value; RaisePropertyChanged(_xml_element_PopupInfo); }
		}

		#endregion

		#region DataContract Serialization


		#region XML

		/// <exclude/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_Fields)
			{
				// XML reading assigns a new array to the field rather than adding entries to the
				// existing one.
				_fields = reader.ReadCIMArrayElement<CIMAggregateField>();
				return true;
			}
			if (reader.Name == _xml_element_PopupInfo)
			{
				_popupInfo = reader.ReadCIMElement<CIMPopupInfo>();
				return true;
			}

			return false;
		}

		/// <exclude/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteArrayElement(_xml_element_Fields, _fields, false);
			writer.WriteElement(_xml_element_PopupInfo, _popupInfo, false);
		}

		#endregion

		#region JSON

		private const string _json_property_fields = @"fields";
		private const string _json_property_popupInfo = @"popupInfo";

		/// <exclude/>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_fields, _fields, settings);
			jObject.AddCIMObjectProperty(_json_property_popupInfo, _popupInfo, settings);
		}

		/// <exclude/>
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// The JSON properties use camelCase names while the XML elements use PascalCase, so
			// the two formats do not share names.
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_fields, ref _fields, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_popupInfo, ref _popupInfo, settings);
		}

		#endregion

		#region Binary

		/// <exclude/>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The array is filled through a ref argument, while the popup is returned and cast
			// with as, so a wrong type leaves the popup null.
			BinaryUtil.ReadCIMObjectArray(ref _fields, reader);
			_popupInfo = BinaryUtil.ReadCIMObject(reader) as CIMPopupInfo;
		}

		/// <exclude/>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only base data, with writeCLSID false, comes before the fields and then the popup,
			// which is the same order Deserialize reads.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObjectArray(_fields, writer);
			BinaryUtil.WriteCIMObject(_popupInfo, writer);
		}

		#endregion

		#endregion
	}
}
