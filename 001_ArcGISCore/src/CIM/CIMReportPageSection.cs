/*
 * Describes a report page section: the shared section settings of CIMReportSectionElement plus one
 * flag, IncludePageNumber. XML, JSON and binary handling each process the base first and this flag
 * last, so in the binary stream the flag follows every inherited field. The setter notifies
 * listeners, and the readers set the field without any notification.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMReportPageSection : CIMReportSectionElement
	{
		#region Fields
		private Boolean _includePageNumber;
		#endregion

		#region XmlElement_Names
		private const string _xml_element_IncludePageNumber = "IncludePageNumber";
		#endregion

		#region Json_PropertyNames
		private const string _json_property_includePageNumber = "includePageNumber";
		#endregion

		#region Public Properties
		public Boolean IncludePageNumber
		{
			get => _includePageNumber;
			set { _includePageNumber = value; RaisePropertyChanged(_xml_element_IncludePageNumber); }
		}
		#endregion

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base names are tried first, so the IncludePageNumber element is reached only if the
			// base declines it. If the element is absent, the field keeps its initial false.
			if (base.ReadXmlElement(reader))
				return true;

			else if (reader.Name == _xml_element_IncludePageNumber)
			{
				_includePageNumber = reader.ReadBasicElement<Boolean>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<Boolean>(_xml_element_IncludePageNumber, _includePageNumber);
		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_includePageNumber, _includePageNumber, false, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<Boolean>(_json_property_includePageNumber, ref _includePageNumber);
		}

		#endregion Json Serialization


		#region Public Methods

		public static CIMReportPageSection FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReportPageSection>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMReportPageSection Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Serialization

		internal static Guid CLSID { get; } = new Guid("D027791F-35FF-4F92-BB34-6E42A956960C");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The flag is read after all the base fields, which mirrors the write order in
			// Serialize.
			_includePageNumber = BinaryUtil.ReadVariantBool(reader);
		}

		internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
		{
			// Example: Serialize(writer) writes this class's CLSID, then the base fields without a
			// GUID of their own, then the flag. Serialize(writer, false), as a subclass would call
			// it, writes no GUID here at all.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_includePageNumber, writer);
		}

		#endregion
	}
}
