using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	 /// <summary>Mirrors the CIM Display Unit Settings object.  Simply a collection of default units for all categories, as a collective. </summary>
	[GeneratedCode("Instance generator", "2.0")]
	[CIMObjectType("CIMDisplayUnitSettings")]
	public class CIMDisplayUnitSettings : CIMObject
	{
		internal static new Guid CLSID { get; } = new Guid(0xCFD492DBu, 0x5EE1, 0x4C41, 0x95, 0x25, 0x90, 0x3F, 0x92, 0xDE, 0x41, 0x6C);
		
		#region XML Element Names
		private const string _xml_element_MapLinearUnitCategory = "MapLinearUnitCategory";
		private const string _xml_element_MapAngularUnitCategory = "MapAngularUnitCategory";
		private const string _xml_element_MapAreaUnitCategory = "MapAreaUnitCategory";
		private const string _xml_element_PageUnitCategory = "PageUnitCategory";
		private const string _xml_element_LocationUnitCategory = "LocationUnitCategory";
		private const string _xml_element_Symbol2DUnitCategory = "Symbol2DUnitCategory";
		private const string _xml_element_Symbol3DUnitCategory = "Symbol3DUnitCategory";
		private const string _xml_element_DirectionUnitCategory = "DirectionUnitCategory";
		#endregion

		#region JSON Property Names
		private const string _json_property_mapLinearUnitCategory = "mapLinearUnitCategory";
		private const string _json_property_mapAngularUnitCategory = "mapAngularUnitCategory";
		private const string _json_property_mapAreaUnitCategory = "mapAreaUnitCategory";
		private const string _json_property_pageUnitCategory = "pageUnitCategory";
		private const string _json_property_locationUnitCategory = "locationUnitCategory";
		private const string _json_property_symbol2DUnitCategory = "symbol2DUnitCategory";
		private const string _json_property_symbol3DUnitCategory = "symbol3DUnitCategory";
		private const string _json_property_directionUnitCategory = "directionUnitCategory";
		#endregion

		#region Fields
		private CIMDisplayUnitCategory _mapLinearUnitCategory;
		private CIMDisplayUnitCategory _mapAngularUnitCategory;
		private CIMDisplayUnitCategory _mapAreaUnitCategory;
		private CIMDisplayUnitCategory _pageUnitCategory;
		private CIMDisplayUnitCategory _locationUnitCategory;
		private CIMDisplayUnitCategory _symbol2DUnitCategory;
		private CIMDisplayUnitCategory _symbol3DUnitCategory;
		private CIMDisplayUnitCategory _directionUnitCategory;
		#endregion

		#region Properties
		public CIMDisplayUnitCategory MapLinearUnitCategory
		{
			get { return _mapLinearUnitCategory; }
			set
			{
				_mapLinearUnitCategory = value;
				RaisePropertyChanged(_xml_element_MapLinearUnitCategory);
			}
		}

		public CIMDisplayUnitCategory MapAngularUnitCategory
		{
			get { return _mapAngularUnitCategory; }
			set
			{
				_mapAngularUnitCategory = value;
				RaisePropertyChanged(_xml_element_MapAngularUnitCategory);
			}
		}

		public CIMDisplayUnitCategory MapAreaUnitCategory
		{
			get { return _mapAreaUnitCategory; }
			set
			{
				_mapAreaUnitCategory = value;
				RaisePropertyChanged(_xml_element_MapAreaUnitCategory);
			}
		}

		public CIMDisplayUnitCategory PageUnitCategory
		{
			get { return _pageUnitCategory; }
			set
			{
				_pageUnitCategory = value;
				RaisePropertyChanged(_xml_element_PageUnitCategory);
			}
		}

		public CIMDisplayUnitCategory LocationUnitCategory
		{
			get { return _locationUnitCategory; }
			set
			{
				_locationUnitCategory = value;
				RaisePropertyChanged(_xml_element_LocationUnitCategory);
			}
		}

		public CIMDisplayUnitCategory Symbol2DUnitCategory
		{
			get { return _symbol2DUnitCategory; }
			set
			{
				_symbol2DUnitCategory = value;
				RaisePropertyChanged(_xml_element_Symbol2DUnitCategory);
			}
		}

		public CIMDisplayUnitCategory Symbol3DUnitCategory
		{
			get { return _symbol3DUnitCategory; }
			set
			{
				_symbol3DUnitCategory = value;
				RaisePropertyChanged(_xml_element_Symbol3DUnitCategory);
			}
		}

		public CIMDisplayUnitCategory DirectionUnitCategory
		{
			get { return _directionUnitCategory; }
			set
			{
				_directionUnitCategory = value;
				RaisePropertyChanged(_xml_element_DirectionUnitCategory);
			}
		}
		#endregion

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_MapLinearUnitCategory)
				{
					_mapLinearUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_MapAngularUnitCategory)
				{
					_mapAngularUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_MapAreaUnitCategory)
				{
					_mapAreaUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_PageUnitCategory)
				{
					_pageUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_LocationUnitCategory)
				{
					_locationUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_Symbol2DUnitCategory)
				{
					_symbol2DUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_Symbol3DUnitCategory)
				{
					_symbol3DUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
				if (reader.Name == _xml_element_DirectionUnitCategory)
				{
					_directionUnitCategory = reader.ReadCIMElement<CIMDisplayUnitCategory>();
					return true;
				}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MapLinearUnitCategory, _mapLinearUnitCategory, false);
			writer.WriteElement(_xml_element_MapAngularUnitCategory, _mapAngularUnitCategory, false);
			writer.WriteElement(_xml_element_MapAreaUnitCategory, _mapAreaUnitCategory, false);
			writer.WriteElement(_xml_element_PageUnitCategory, _pageUnitCategory, false);
			writer.WriteElement(_xml_element_LocationUnitCategory, _locationUnitCategory, false);
			writer.WriteElement(_xml_element_Symbol2DUnitCategory, _symbol2DUnitCategory, false);
			writer.WriteElement(_xml_element_Symbol3DUnitCategory, _symbol3DUnitCategory, false);
			writer.WriteElement(_xml_element_DirectionUnitCategory, _directionUnitCategory, false);
		}

		#region Json Serialization

		[DynamicDependency(DynamicallyAccessedMemberTypes.PublicConstructors, typeof(CIMDisplayUnitCategory))]
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_mapLinearUnitCategory, _mapLinearUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_mapAngularUnitCategory, _mapAngularUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_mapAreaUnitCategory, _mapAreaUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_pageUnitCategory, _pageUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_locationUnitCategory, _locationUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_symbol2DUnitCategory, _symbol2DUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_symbol3DUnitCategory, _symbol3DUnitCategory, settings);
			jObject.AddCIMObjectProperty(_json_property_directionUnitCategory, _directionUnitCategory, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_mapLinearUnitCategory, ref _mapLinearUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_mapAngularUnitCategory, ref _mapAngularUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_mapAreaUnitCategory, ref _mapAreaUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_pageUnitCategory, ref _pageUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_locationUnitCategory, ref _locationUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_symbol2DUnitCategory, ref _symbol2DUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_symbol3DUnitCategory, ref _symbol3DUnitCategory, settings);
			jObject.TrySetCIMObjectMember<CIMDisplayUnitCategory>(_json_property_directionUnitCategory, ref _directionUnitCategory, settings);
		}

		public static CIMDisplayUnitSettings FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMDisplayUnitSettings>(json, settings);
		}

            [DynamicDependency(DynamicallyAccessedMemberTypes.PublicConstructors, typeof(CIMDisplayUnitSettings))]
            public override string ToJson(JsonSerializationSettings settings = null)
            {
                return JsonUtils.ToJson(this, settings);
            }

		public CIMDisplayUnitSettings Clone()
		{
			return ProJsonUtils.Clone<CIMDisplayUnitSettings>(this);
		}
		#endregion

		#region Binary Serialization
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_mapLinearUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_mapAngularUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_mapAreaUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_pageUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_locationUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_symbol2DUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_symbol3DUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
			_directionUnitCategory = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitCategory;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_mapLinearUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_mapAngularUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_mapAreaUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_pageUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_locationUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_symbol2DUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_symbol3DUnitCategory, writer);
			BinaryUtil.WriteCIMObject(_directionUnitCategory, writer);
		}
		#endregion
	}
}
