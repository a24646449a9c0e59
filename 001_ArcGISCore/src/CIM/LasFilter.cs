using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM; 
using System.Xml;
using ArcGIS.Core.Geometry;




namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The LASDataset contains  the query used to subset the original LAS file.
	/// </summary>
	[JsonConverter(typeof(Newtonsoft.Json.Converters.CustomCreationConverter<LasFilter>))]
	[CIMInternalInfo("esriDataSourcesPointCloud.LasFilter")]
	public class LasFilter : CIMObject
	{
		private Envelope areaOfInterestField;
		/// <summary>
		/// With these starting values the Z range is unbounded until SetZRange or deserialization
		/// changes it. They also match the defaults passed to the JSON writer below, so an
		/// untouched filter and a written one agree.
		/// </summary>
		private double _zMinInMeters = double.MinValue;

		private double _zMaxInMeters = double.MaxValue;
		
		private int classFlagsField;
		
		private int[] classCodesField;
		private string[] surfaceConstraintsField;
		
		private int[] returnsField;
		
		private bool _checkZRange;

		private const string _xml_element_AreaOfInterest = "AreaOfInterest";
		private const string _xml_element_ClassFlags = "ClassFlags";
		private const string _xml_element_ClassCodes = "ClassCodes";
		private const string _xml_element_SurfaceConstraints = "SurfaceConstraints";
		private const string _xml_element_Returns = "Returns";
		private const string _xml_element_CheckZRange = "CheckZRange";
		private const string _xml_element_ZMinInMeters = "ZMinInMeters";
		private const string _xml_element_ZMaxInMeters = "ZMaxInMeters";
		/// <summary>
		/// Z limits use these literal JSON names, unlike the other members, which derive their
		/// names from the XML element names through AsJsonName. A renamed XML constant therefore
		/// leaves the JSON keys unchanged.
		/// </summary>
		private const string _json_property_ZMinInMeters = "zMinInMeters";
		private const string _json_property_ZMaxInMeters = "zMaxInMeters";
		
		
		/// <summary>
		/// The geographical area of interest.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ExternalObject)]
		public Envelope AreaOfInterest
		{
			get
			{
				return areaOfInterestField;
			}
			set
			{
				areaOfInterestField = value;
				RaisePropertyChanged(_xml_element_AreaOfInterest);
			}
		}
		
		/// <summary>
		/// The classification flag: Synthetic = 1, KeyPoint = 2 Withheld = 4, Overlap = 8.
		/// </summary>
		[CIMProperty]
		public int ClassFlags
		{
			get
			{
				return classFlagsField;
			}
			set
			{
				classFlagsField = value;
				RaisePropertyChanged(_xml_element_ClassFlags);
			}
		}
		
		/// <summary>
		/// An array of binary bits. The value of a point's classification code is encoded into these bits. Bit 0 is the binary one, bit 1 is the binary two, and so on.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ArrayValueType)]
		public int[] ClassCodes
		{
			get
			{
				return classCodesField;
			}
			set
			{
				classCodesField = value;
				RaisePropertyChanged("ClassCodes");
			}
		}
		
		/// <summary>
		/// Array of filter strings used to filter surface constraints.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ArrayValueType)]
		public string[] SurfaceConstraints
		{
			get
			{
				return surfaceConstraintsField;
			}
			set
			{
				surfaceConstraintsField = value;
				RaisePropertyChanged(_xml_element_SurfaceConstraints);
			}
		}
		
		/// <summary>
		/// The return number.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.ArrayValueType)]
		public int[] Returns
		{
			get
			{
				return returnsField;
			}
			set
			{
				returnsField = value;
				RaisePropertyChanged(_xml_element_Returns);
			}
		}
		
		/// <summary>
		/// Check that Z is within range.
		/// </summary>
		[CIMProperty]
		public bool CheckZRange
		{
			get
			{
				return _checkZRange;
			}
			set
			{
				_checkZRange = value;
				RaisePropertyChanged(_xml_element_CheckZRange);
			}
		}

		/// <summary>
		/// The minimum allowable z value in meters to be loaded or analyzed, if <see cref="CheckZRange"/> is true.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.EmptyDoubleIsNaN)]
		public double ZMinInMeters
		{
			get
			{
				return _zMinInMeters;
			}
			// The setter is private, so callers change Z limits only through SetZRange.
			// Deserialization writes the backing fields directly.
			private set
			{
				_zMinInMeters = value;
				RaisePropertyChanged(_xml_element_ZMinInMeters);
			}
		}

		/// <summary>
		/// The maximum allowable z value in meters to be loaded or analyzed, if <see cref="CheckZRange"/> is true.
		/// </summary>
		[CIMProperty(CIMPropertyFlags.EmptyDoubleIsNaN)]
		public double ZMaxInMeters
		{
			get
			{
				return _zMaxInMeters;
			}
			private set
			{
				_zMaxInMeters = value;
				RaisePropertyChanged(_xml_element_ZMaxInMeters);
			}
		}

		/// <summary>
		/// Gets bounds of allowable Z values.
		/// </summary>
		/// <returns>(minValue, maxValue).</returns>
		/// <remarks>
		/// If zMaxInMeters is less than zMinInMeters this should be interpreted as (double.MinValue, double.MaxValue).
		/// </remarks>
		public (double minValue, double maxValue) GetZRange()
		{
			// A reversed pair that holds two real numbers means no Z limit at all. For example,
			// min 50 and max 10 returns (double.MinValue, double.MaxValue), not an empty range.
			if (!double.IsNaN(ZMinInMeters) && !double.IsNaN(ZMaxInMeters) && ZMaxInMeters < ZMinInMeters)
				return new(double.MinValue, double.MaxValue);
			// NaN on either side is read as an open bound on that side only. For example, min NaN
			// and max 20 gives (double.MinValue, 20).
			var min = double.IsNaN(ZMinInMeters) ? double.MinValue : ZMinInMeters;
			var max = double.IsNaN(ZMaxInMeters) ? double.MaxValue : ZMaxInMeters;
			return new(min, max);
		}

        /// <summary>
        /// Sets lower and upper bounds of allowable Z values.
        /// </summary>
        /// <param name="zMinInMeters">The minimum allowable Z value in meters.</param>
        /// <param name="zMaxInMeters">The maximum allowable Z value in meters.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void SetZRange(double zMinInMeters, double zMaxInMeters)
        {
            if (!double.IsNaN(zMinInMeters) && !double.IsNaN(zMaxInMeters) && zMaxInMeters < zMinInMeters)
                throw new ArgumentOutOfRangeException(nameof(zMaxInMeters), "The max value cannot be less than the min value.");
			// NaN arguments are stored as the open bound for that side. A caller passing NaN
			// therefore clears that limit and does not store NaN.
			ZMinInMeters = double.IsNaN(zMinInMeters) ? double.MinValue : zMinInMeters;
			ZMaxInMeters = double.IsNaN(zMaxInMeters) ? double.MaxValue : zMaxInMeters;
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
			
			if (reader.Name == _xml_element_AreaOfInterest)
			{
				// The AreaOfInterest field is left null if the element does not hold an Envelope.
				areaOfInterestField = XmlReaderExtensions.ReadGeometryElement<Envelope>(reader) as Envelope;
				return true;
			}
			
			if (reader.Name == _xml_element_ClassFlags)
			{
				classFlagsField = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_ClassCodes)
			{
				classCodesField = XmlReaderExtensions.ReadCIMSimpleArrayElement<int>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_SurfaceConstraints)
			{
				surfaceConstraintsField = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_Returns)
			{
				returnsField = XmlReaderExtensions.ReadCIMSimpleArrayElement<int>(reader);
				return true;
			}
			
			if (reader.Name == _xml_element_CheckZRange)
			{
				_checkZRange = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}

			// These elements are assigned to the fields without any ordering check. A document
			// with max below min loads as is, and GetZRange then reports an unbounded range.
			if (reader.Name == _xml_element_ZMinInMeters)
			{
				_zMinInMeters = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}

			if (reader.Name == _xml_element_ZMaxInMeters)
			{
				_zMaxInMeters = XmlReaderExtensions.ReadBasicElement<double>(reader);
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

			XmlWriterExtensions.WriteGeometryElement<Envelope>(writer, _xml_element_AreaOfInterest, areaOfInterestField, false);			
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_ClassFlags, classFlagsField, false);			
			XmlWriterExtensions.WriteArrayElement<int>(writer, _xml_element_ClassCodes, classCodesField, false);
			XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_SurfaceConstraints, surfaceConstraintsField, false);
			XmlWriterExtensions.WriteArrayElement<int>(writer, _xml_element_Returns, returnsField, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_CheckZRange, _checkZRange, false);
			// Write order follows the field list. Reading dispatches by element name, so the order
			// is not needed for reading back.
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ZMinInMeters, _zMinInMeters, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ZMaxInMeters, _zMaxInMeters, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			jObject.AddExternalObjectProperty(JsonUtils.AsJsonName(_xml_element_AreaOfInterest), areaOfInterestField, settings);			
			jObject.AddValueProperty(JsonUtils.AsJsonName(_xml_element_ClassFlags), classFlagsField, default(int?), settings);
			jObject.AddSimpleArrayProperty<int>(JsonUtils.AsJsonName(_xml_element_ClassCodes), classCodesField);
			jObject.AddSimpleArrayProperty<string>(JsonUtils.AsJsonName(_xml_element_SurfaceConstraints), surfaceConstraintsField);
			jObject.AddSimpleArrayProperty<int>(JsonUtils.AsJsonName(_xml_element_Returns), returnsField);
			jObject.AddValueProperty(JsonUtils.AsJsonName(_xml_element_CheckZRange), _checkZRange, new bool?(false), settings);
			// The third argument matches the field initializers. Keep the two in step if either
			// changes.
			jObject.AddValueProperty(_json_property_ZMinInMeters, _zMinInMeters, new double?(double.MinValue), settings);
			jObject.AddValueProperty(_json_property_ZMaxInMeters, _zMaxInMeters, new double?(double.MaxValue), settings);
		}
		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			ProJsonUtils.TrySetExternalObjectMember(jObject, JsonUtils.AsJsonName(_xml_element_AreaOfInterest), ref areaOfInterestField);
			jObject.TrySetSimpleMember(JsonUtils.AsJsonName(_xml_element_ClassFlags), ref classFlagsField);
			jObject.TrySetSimpleArrayMember(JsonUtils.AsJsonName(_xml_element_ClassCodes), ref classCodesField);
			jObject.TrySetSimpleArrayMember(JsonUtils.AsJsonName(_xml_element_SurfaceConstraints), ref surfaceConstraintsField);
			jObject.TrySetSimpleArrayMember(JsonUtils.AsJsonName(_xml_element_Returns), ref returnsField);
			jObject.TrySetSimpleMember(JsonUtils.AsJsonName(_xml_element_CheckZRange), ref _checkZRange);
			jObject.TrySetSimpleMember(_json_property_ZMinInMeters, ref _zMinInMeters);
			jObject.TrySetSimpleMember(_json_property_ZMaxInMeters, ref _zMaxInMeters);
		}
		
		public static LasFilter FromJson(string json)
		{
			return JsonUtils.FromJson<LasFilter>(json);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		
		// class used by Core
		internal static Guid CLSID { get; } = new Guid("6AA74D41-734B-4BAD-87EA-245977E51EE1");
		/// <summary>
		/// The binary form goes entirely through the external-object helper with this type's CLSID,
		/// unlike the CIM types that write their own fields.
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
