using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The definition used for defining the subsetted dimensional ranges and the area of interest of a raster.
	/// </summary>
	/// <remarks>
	/// The following rules should be applied when creating a new CIMRasterMultidimensionalExtentDefinition object: 
	/// <list type="number">
	/// <item>
	/// <description>All dimensions need to be represented in the <see cref="SubsetDefinitions"/> array, even if <see cref="DimensionExtentType.UseAll"/> is used.</description>
	/// </item>
	/// <item>
	/// <description>Only one or two dimensions can use the <see cref="DimensionExtentType.Range"/> value for the <see cref="CIMRasterDimensionalDefinition.ExtentType"/>.</description>
	/// </item>
	/// <item>
	/// <description>The dimension subsets are interactive; the area of interest extent will change when the dimension extents change and the dimension extents will change when the area of interest extent changes.</description>
	/// </item>
	/// <item>
	/// <description>When the <see cref="AreaOfInterest"/> extent is not the exact same as the dataset extent, this means that the raster layer is clipped. If this polygon is set to <b>NULL</b>,
	/// the clipping extent is removed and the raster layer returns the full dataset extent</description>
	/// </item>
	/// </list>
	/// </remarks>
	[CIMTypeAttributeAttribute(XmlElement = "RasterMultidimensionalExtentDefinition")]
	public class CIMRasterMultidimensionalExtentDefinition : CIMObject
	{
		#region Member Variables

		/// <summary>
		/// XML element names double as the property names passed to RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_SubsetDefinitions = "SubsetDefinitions";
		private const string _xml_element_AreaOfInterest = "AreaOfInterest";

		private const string _json_property_subsetDefinitions = "subsetDefinitions";
		private const string _json_property_areaOfInterest = "areaOfInterest";

		/// <summary>
		/// Written ahead of the binary payload when writeCLSID is true, so it must stay fixed for
		/// stored binary data.
		/// </summary>
		internal static System.Guid CLSID { get; } =
			new System.Guid(0xb63cd91a, 0xd373, 0x46bb, 0xa0, 0xed, 0x9e, 0xb3, 0x30, 0xa5, 0x32, 0xb6);

		private CIMRasterDimensionalDefinition[] _subsetDefinitions;
		private ArcGIS.Core.Geometry.Geometry _areaOfInterest = null;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the dimensional subsets. This array must include all dimensions, even if they are set to 'use all'.
		/// </summary>
		[CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
		public CIMRasterDimensionalDefinition[] SubsetDefinitions
		{
			get
			{
				return _subsetDefinitions;
			}

			set
			{
				_subsetDefinitions = value;
				RaisePropertyChanged(_xml_element_SubsetDefinitions);
			}
		}

		/// <summary>
		/// Gets or sets geometry defining the spatial extent of the subsetted dataset
		/// </summary>
		[CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
		public ArcGIS.Core.Geometry.Geometry AreaOfInterest
		{
			get
			{
				return _areaOfInterest;
			}

			set
			{
				_areaOfInterest = value;
				RaisePropertyChanged(_xml_element_AreaOfInterest);
			}
		}

		#endregion
		#region Overridden Methods

		/// <summary>
		/// Reads a child xml element and converts that xml element into the appropriate property value.
		/// </summary>
		/// <param name="reader"> XmlReader object</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class handles its own elements first; only unclaimed names are matched
			// here.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_SubsetDefinitions)
			{
				_subsetDefinitions = reader.ReadCIMArrayElement<CIMRasterDimensionalDefinition>();
				return true;
			}

			if (reader.Name == _xml_element_AreaOfInterest)
			{
				// The area of interest is read as geometry rather than as a CIM element, matching
				// WriteGeometryElement on the write side.
				_areaOfInterest = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Geometry>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes child xml child elements within the top level xml element.
		/// </summary>
		/// <param name="writer">XmlWriter object</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteArrayElement(_xml_element_SubsetDefinitions, _subsetDefinitions);
			writer.WriteGeometryElement(_xml_element_AreaOfInterest, _areaOfInterest);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_subsetDefinitions, _subsetDefinitions, settings);
			// The geometry is written as an external object, and Deserialize reads it back with
			// the matching external member call.
			jObject.AddExternalObjectProperty(_json_property_areaOfInterest, _areaOfInterest, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectArrayMember(_json_property_subsetDefinitions, ref _subsetDefinitions, settings);
			jObject.TrySetExternalObjectMember(_json_property_areaOfInterest, ref _areaOfInterest);
		}

		public static CIMRasterMultidimensionalExtentDefinition FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMRasterMultidimensionalExtentDefinition>(settings);
		}

		public override String ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		public CIMRasterMultidimensionalExtentDefinition Clone()
		{
			return this.Clone<CIMRasterMultidimensionalExtentDefinition>();
		}

		/// <summary>
		/// Binary reading is positional: subset definitions and then the geometry, the same order
		/// Serialize writes after the base fields.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			BinaryUtil.ReadCIMObjectArray(ref _subsetDefinitions, reader);
			BinaryUtil.ReadGeometry(ref _areaOfInterest, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// Base fields precede this type's fields; the CLSID, if written, comes once before
			// everything.
			base.Serialize(writer, writeCLSID: false);

			BinaryUtil.WriteCIMObjectArray(_subsetDefinitions, writer);
			BinaryUtil.WriteGeometry(_areaOfInterest, writer);
		}
		#endregion
	}
}
