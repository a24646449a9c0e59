using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM; 
using System.Xml;




namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The RasterColormap contains the necessary information to display palettized (indexed) data with a strong color map.
	/// </summary>
	[JsonConverter(typeof(Newtonsoft.Json.Converters.CustomCreationConverter<RasterColormap>))]
	[CIMInternalInfo("esriDataSourcesRaster.RasterColormap")]
	public class RasterColormap : CIMObject
	{
		private int colormapSizeField;
		
		private int[] valuesField;
		private int[] colorsField;
		
		private const string _xml_element_ColormapSize = "ColormapSize";
		private const string _xml_element_Values = "Values";
		private const string _xml_element_Colors = "Colors";
		/// <summary>
		/// The number of colors in the colormap.
		/// </summary>
		[CIMProperty]
		public int ColormapSize
		{
			get
			{
				return colormapSizeField;
			}
			set
			{
				colormapSizeField = value;
				RaisePropertyChanged(_xml_element_ColormapSize);
			}
		}
		
		/// <summary>
		/// The values in the colormap table. Values correspond to the index in the colormap table.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ArrayValueType)]
		public int[] Values
		{
			get
			{
				return valuesField;
			}
			set
			{
				valuesField = value;
				RaisePropertyChanged(_xml_element_Values);
			}
		}

		/// <summary>
		/// The colors in the colormap table. Colors correspond to the index in the colormap table.<para />Colors are encoded in RGB form (A=0x00, R=0xRR, G=0xGG, B=0xBB).
		/// <para />
		/// Units: a 32-bit RGB-encoded color
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ArrayValueType)]
		public int[] Colors
		{
			get
			{
				return colorsField;
			}
			set
			{
				colorsField = value;
				RaisePropertyChanged(_xml_element_Colors);
			}
		}


		///<summary>
		///When overridden in a derived class, reads an element of the XML input stream.
		///</summary>
		///<param name="reader">The <see cref="T:System.Xml.XmlReader"></see> stream from which the object is deserialized.</param>
		///<returns>
		///<para>
		///If a property or element was read, true;page otherwise false.
		///</para>
		///</returns>
		///
		///<remarks>
		///<para>Note to implementors: Read or Skip to collect data for your xml element, but do not further advance the reader. </para>
		///</remarks>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			
			if (reader.Name == _xml_element_ColormapSize)
			{
				// Each element is matched by name and read into the field directly, so no change
				// notification is raised while loading.
				colormapSizeField = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_Values)
			{
				valuesField = XmlReaderExtensions.ReadCIMSimpleArrayElement<int>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_Colors)
			{
				colorsField = XmlReaderExtensions.ReadCIMSimpleArrayElement<int>(reader);
				return true;
			}
			
			return false;
		}

		///<summary>
		///When overridden in a derived class, writes to XML attributes and elements.
		///</summary>
		///<param name="writer">The writer.</param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// ColormapSize is written from its own field and is not derived from the array
			// lengths. Values and Colors are written and read independently, so the code does not
			// force the three to agree in count.
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_ColormapSize, colormapSizeField, false);			
			XmlWriterExtensions.WriteArrayElement<int>(writer, _xml_element_Values, valuesField, false);
			XmlWriterExtensions.WriteArrayElement<int>(writer, _xml_element_Colors, colorsField, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			// The null default passed here differs from the non-null defaults used for other value
			// members.
			jObject.AddValueProperty(JsonUtils.AsJsonName(_xml_element_ColormapSize), colormapSizeField, default(int?), settings);
			jObject.AddSimpleArrayProperty<int>(JsonUtils.AsJsonName(_xml_element_Values), valuesField);
			jObject.AddSimpleArrayProperty<int>(JsonUtils.AsJsonName(_xml_element_Colors), colorsField);			
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			// Members absent from the JSON leave the current field values in place, which for a
			// new object are zero and null arrays.
			jObject.TrySetSimpleMember(JsonUtils.AsJsonName(_xml_element_ColormapSize), ref colormapSizeField);
			jObject.TrySetSimpleArrayMember(JsonUtils.AsJsonName(_xml_element_Values), ref valuesField);
			jObject.TrySetSimpleArrayMember(JsonUtils.AsJsonName(_xml_element_Colors), ref colorsField);			
		}
		
		public static RasterColormap FromJson(string json)
		{
			return JsonUtils.FromJson<RasterColormap>(json);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		
		// class used by Core
		internal static Guid CLSID { get; } = new Guid("92195722-5732-11D2-AAAD-00C04FA375FB");
		/// <summary>
		/// Binary reading and writing are both delegated to the external-object helper, together
		/// with the CLSID below. Changing the CLSID would make stored binary data no longer match
		/// this type.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
		}
	}
}
