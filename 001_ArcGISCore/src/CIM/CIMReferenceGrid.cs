using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Contains image size, layout, and text symbolization properties for reference grids.
	/// </summary>
	public class CIMReferenceGrid : CIMMapGrid
	{
		/// <summary>
		/// Element names are shared with the property change notices raised below.
		/// </summary>
		private const string _xml_element_IsAutoScaled = "IsAutoScaled";
		private const string _xml_element_RowCount = "RowCount";
		private const string _xml_element_ColumnCount = "ColumnCount";
		private const string _xml_element_GridLines = "GridLines";
		private const string _json_property_isAutoScaled = "isAutoScaled";
		private const string _json_property_rowCount = "rowCount";
		private const string _json_property_columnCount = "columnCount";
		private const string _json_property_gridLines = "gridLines";

		private bool _isAutoScaled;
		private int _rowCount;
		private int _columnCount;
		private CIMGridLine[] _gridLines;

        /// <summary>
        /// Type tag for the binary form; it must remain unchanged for stored grids to load.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(3475551652u, 62330, 20360, 178, 108, 195, 208, 100, 90, 37, 105);

		/// <summary>
		/// Specifies whether the reference grid is  automatically scaled according to the geometry of the grid display rectangle.
		/// </summary>
		public bool IsAutoScaled
		{
			get => _isAutoScaled;
            set
            {
                _isAutoScaled = value;
                RaisePropertyChanged(_xml_element_IsAutoScaled);
            }
		}

		/// <summary>
		/// Row Count for reference grids. This property is required if IsAutoScaled rule is false.
		/// </summary>
		public int RowCount
		{
			get => _rowCount;
            set
            {
                _rowCount = value;
                RaisePropertyChanged(_xml_element_RowCount);
            }
		}

		/// <summary>
		/// ColumnCount for reference grids. This property is required if IsAutoScaled rule is false.
		/// </summary>
		public int ColumnCount
		{
			get => _columnCount;
            set
            {
                _columnCount = value;
                RaisePropertyChanged(_xml_element_ColumnCount);
            }
		}

		/// <summary>
		/// An array of CIMGridLine polygons forming the grid. Grid lines' polygons are dynamically positioned within grid frames.
		/// </summary>
		public CIMGridLine[] GridLines
		{
			get => _gridLines;
            set
            {
                _gridLines = value;
                RaisePropertyChanged(_xml_element_GridLines);
            }
		}

		#region Protected members

		/// <summary>
		/// Checks for the know local elements and reads their values from the descendant reader
		/// </summary>
		/// <param name="reader">An XML reader positioned in an element</param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_IsAutoScaled)
			{
				_isAutoScaled = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_RowCount)
			{
				// Row and column counts are read as given, with no range check; zero or negative
				// values pass through.
				_rowCount = reader.ReadBasicElement<int>();
				return true;
			}
			else if (reader.Name == _xml_element_ColumnCount)
			{
				_columnCount = reader.ReadBasicElement<int>();
				return true;
			}
			else if (reader.Name == _xml_element_GridLines)
			{
				// Reading the array replaces the whole existing array rather than adding to it.
				_gridLines = reader.ReadCIMArrayElement<CIMGridLine>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes out the elements to the XML writer, including the
		/// base class elements.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_IsAutoScaled, _isAutoScaled, false);
			writer.WriteElement(_xml_element_RowCount, _rowCount, false);
			writer.WriteElement(_xml_element_ColumnCount, _columnCount, false);
			writer.WriteArrayElement(_xml_element_GridLines, _gridLines, false);
		}

		#endregion

		#region Methods

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_isAutoScaled, _isAutoScaled, false, settings);
			// Zero is passed as the default value for rowCount and columnCount.
			jObject.AddValueProperty(_json_property_rowCount, _rowCount, 0, settings);
			jObject.AddValueProperty(_json_property_columnCount, _columnCount, 0, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_gridLines, _gridLines, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_isAutoScaled, ref _isAutoScaled);
			// When rowCount or columnCount is absent the field keeps its existing value, zero for
			// a new object.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_rowCount, ref _rowCount);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_columnCount, ref _columnCount);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_gridLines, ref _gridLines, settings);
		}

		/// <summary>
		/// Creates a CIMReferenceGrid object from the supplied JSON string.
		/// </summary>
		/// <param name="json">A JSON string to be converted into a CIMReferenceGrid object</param>
		/// <param name="settings">Specifies JSON deserialization settings</param>
		/// <returns>Returns a <see cref="CIMReferenceGrid"/>.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the string could not be converted</exception>
		public static CIMReferenceGrid FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReferenceGrid>(json, settings);
		}

		/// <summary>
		/// Returns a string that represents this object structure in JSON format.
		/// </summary>
		/// <param name="settings">Specifies JSON serialization settings</param>
		/// <returns>The string that represents this object in JSON format.</returns>
		/// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be converted</exception>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

        /// <summary>
        /// Creates a deep copy of the CIMReferenceGrid object.
        /// </summary>
        /// <returns>Returns a <see cref="CIMReferenceGrid"/>.</returns>
        /// <exception cref="ArcGIS.Core.CIM.JsonSerializationException">Thrown if the object could not be cloned</exception>
        public CIMReferenceGrid Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The field order here must match Serialize exactly: bool, two Int32 counts, then the
			// grid line array.
			_isAutoScaled = BinaryUtil.ReadVariantBool(reader, true);
			_rowCount = reader.ReadInt32();
			_columnCount = reader.ReadInt32();
			// The array is filled through a ref argument instead of being assigned from a return
			// value.
			BinaryUtil.ReadCIMObjectArray(ref _gridLines, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			 BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_isAutoScaled, writer);
			// Counts are written as raw 4-byte integers, so negative values survive the round trip
			// unchanged.
			writer.Write(_rowCount);
			writer.Write(_columnCount);
			BinaryUtil.WriteCIMObjectArray(_gridLines, writer);
		}

		#endregion Methods

    }
}
