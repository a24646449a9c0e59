/*
 * Wraps a single statistical data collection as a versioned document. It derives from CIMVersion
 * and adds one member, the collection, which it nests in XML, JSON and binary output after the
 * base data. Each reader and writer calls its base first and then handles the collection, so
 * whatever CIMVersion contributes comes before it. Setting the property raises a change
 * notification named by the XML element constant, while the readers assign the field directly.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public  class CIMStatisticalDataCollectionDocument: CIMVersion
	{
		#region Members

		/// <summary>
		/// Written ahead of the binary data by Serialize when writeCLSID is true; it differs from
		/// the identifier of the wrapped collection, which is written by that object's own writer.
		/// </summary>
		static internal Guid CLSID { get; } = new Guid(2004428130u, 11975, 17083, 133, 98, 99, 4, 26, 105, 82, 227);

		/// <summary>
		/// The collection object itself is stored, not a copy, so edits made through either
		/// reference affect the same instance.
		/// </summary>
		public ArcGIS.Core.CIM.CIMStatisticalDataCollection StatisticalDataCollection
		{
			get { return _statisticalDataCollection; }
			set 
			{
				_statisticalDataCollection = value; 
				RaisePropertyChanged(_xml_element_StatisticalDataCollection);
			}
		}
 
		#endregion

		#region XML Serialization
		private const string _xml_element_StatisticalDataCollection = "StatisticalDataCollection";

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_StatisticalDataCollection)
			{
				// The explicit cast throws InvalidCastException if the element yields a different
				// object type, whereas the binary reader below turns that case into null.
				_statisticalDataCollection = (ArcGIS.Core.CIM.CIMStatisticalDataCollection)reader.ReadCIMElement<CIMStatisticalDataCollection>();
				return true;
			}

			return false;
		} 

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The whole collection is written as one nested element, with its own members inside.
			writer.WriteElement(_xml_element_StatisticalDataCollection, _statisticalDataCollection);
		}
		#endregion

		#region Json Serialization
		private const string _json_property_statisticalDataCollection = "statisticalDataCollection";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_statisticalDataCollection, _statisticalDataCollection, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Writes through ref straight into the field, so a loaded collection raises no change
			// notification.
			jObject.TrySetCIMObjectMember(_json_property_statisticalDataCollection, ref _statisticalDataCollection, settings);

		}

		/// <summary>Create a CIMStatisticalDataCollectionDocument from a Json string</summary>
		/// <param name='json'>A Json string that represents a CIMStatisticalDataCollectionDocument.</param>
		/// <param name='settings'>Optional deserialization settings.</param>
		public static new CIMStatisticalDataCollectionDocument FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMStatisticalDataCollectionDocument>(json, settings);
		}

		/// <summary>Returns a Json string that represents the CIMStatisticalDataCollectionDocument.</summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>Creates a copy of the CIMStatisticalDataCollectionDocument object.</summary>
		public new CIMStatisticalDataCollectionDocument Clone()
		{
			// Copies through ProJsonUtils.Clone. Because Clone is hidden with new, a call through
			// a base-typed reference runs the base version instead.
			return (CIMStatisticalDataCollectionDocument)ProJsonUtils.Clone<CIMStatisticalDataCollectionDocument>(this);
		}

		#endregion

		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The as operator yields null instead of throwing when the object read is not a
			// statistical data collection.
			_statisticalDataCollection = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMStatisticalDataCollection;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID=true)
		{
			// Writes this type's identifier only on request and passes false to the base, then
			// writes the nested collection, which takes care of its own binary form.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_statisticalDataCollection, writer);
		}

		#endregion

		#region Private Properties

		private ArcGIS.Core.CIM.CIMStatisticalDataCollection _statisticalDataCollection = null;

		#endregion
	}

}
