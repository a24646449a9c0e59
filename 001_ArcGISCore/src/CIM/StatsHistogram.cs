/*
 * Holds summary statistics of a histogram (min, max, mean, standard deviation, value limits, bin
 * counts, sample count, resolution, band count and covariances) and converts them to and from XML,
 * JSON and a binary stream. Each nullable scalar is paired with a Specified flag: XML reading sets
 * the flag, and XML writing emits a scalar only when its flag is true. JSON writing ignores those
 * flags and instead uses HasValue plus consistency checks between related members, while JSON
 * reading sets the flags again so a JSON-loaded object writes the same scalars back to XML. Binary
 * conversion delegates to BinaryUtil, keyed by the type's CLSID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  ///<summary>Class that represents StatsHistogram object.</summary>
  [Serializable]
  public class StatsHistogram : CIMObject
	{
		#region Fields

		/// <summary>
		/// Identifier passed to BinaryUtil when this object is written to a binary stream.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xBA3027C1u, 0x49CA, 0x4788, 0x8b, 0x5a, 0x3a, 0x6b, 0x38,
																									 0x7d, 0xe7, 0x8c);

		/// <summary>
		/// Each element name serves three roles: the XML element name, the property-change name
		/// raised by the setter, and, through AsJsonName, the JSON key; renaming one changes all
		/// three formats at once.
		/// </summary>
		private const string _xml_element_minField = "min";
    private const string _xml_element_maxField = "max";
    private const string _xml_element_meanField = "mean";
    private const string _xml_element_stddevField = "stddev";
    private const string _xml_element_limitMinField = "limitMin";
    private const string _xml_element_limitMaxField = "limitMax";
    private const string _xml_element_histogramField = "histogram";
    private const string _xml_element_nsamplesField = "nsamples";
    private const string _xml_element_resolutionField = "resolution";
    private const string _xml_element_nBandsField = "nBands";
    private const string _xml_element_covariancesField = "covariances";
    /// <summary>
    /// Setting a value does not set its Specified flag. For example, setting min to 5 without
    /// setting minSpecified leaves min out of the XML output, but JSON output still includes it
    /// because JSON writing checks HasValue.
    /// </summary>
    private Nullable<double> minField;
    private bool minFieldSpecified;
    private Nullable<double> maxField;
    private bool maxFieldSpecified;
    private Nullable<double> meanField;
    private bool meanFieldSpecified;
    private Nullable<double> stddevField;
    private bool stddevFieldSpecified;
    private Nullable<double> limitMinField;
    private bool limitMinFieldSpecified;
    private Nullable<double> limitMaxField;
    private bool limitMaxFieldSpecified;
    /// <summary>
    /// The two arrays have no Specified flag; XML writing hands them to WriteArrayElement on every
    /// call.
    /// </summary>
    private double[] histogramField;
    private Nullable<double> nsamplesField;
    private bool nsamplesFieldSpecified;
    private Nullable<double> resolutionField;
    private bool resolutionFieldSpecified;
    private Nullable<long> nBandsField;
    private bool nBandsFieldSpecified;
    private double[] covariancesField;

		#endregion

		#region Properties

		/// <summary>
		/// The min value of the histogram.
		/// </summary>
		public Nullable<double> min
    {
      get { return this.minField; }
      // Assigning null here leaves minSpecified untouched, so the flag and the value can disagree.
      set { this.minField = value; RaisePropertyChanged(_xml_element_minField); }
    }
    public bool minSpecified
    {
      get { return this.minFieldSpecified; }
      // The notification name is a literal rather than a constant, so it has to be kept in step
      // with the property name by hand.
      set { this.minFieldSpecified = value; RaisePropertyChanged("minSpecified"); }
    }

		/// <summary>
		/// The max value of the histogram.
		/// </summary>
		public Nullable<double> max
    {
      get { return this.maxField; }
      set { this.maxField = value; RaisePropertyChanged(_xml_element_maxField); }
    }
    public bool maxSpecified
    {
      get { return this.maxFieldSpecified; }
      set { this.maxFieldSpecified = value; RaisePropertyChanged("maxSpecified"); }
    }

		/// <summary>
		/// The mean value of the histogram.
		/// </summary>
		public Nullable<double> mean
    {
      get { return this.meanField; }
      set { this.meanField = value; RaisePropertyChanged(_xml_element_meanField); }
    }
    public bool meanSpecified
    {
      get { return this.meanFieldSpecified; }
      set { this.meanFieldSpecified = value; RaisePropertyChanged("meanSpecified"); }
    }

		/// <summary>
		/// The standard deviation of the histogram.
		/// </summary>
		public Nullable<double> stddev
    {
      get { return this.stddevField; }
      set { this.stddevField = value; RaisePropertyChanged(_xml_element_stddevField); }
    }
    public bool stddevSpecified
    {
      get { return this.stddevFieldSpecified; }
      set { this.stddevFieldSpecified = value; RaisePropertyChanged("stddevSpecified"); }
    }

		/// <summary>
		/// The lower boundary of the histogram's small value range
		/// </summary>
		public Nullable<double> limitMin
    {
      get { return this.limitMinField; }
      set { this.limitMinField = value; RaisePropertyChanged(_xml_element_limitMinField); }
    }
    public bool limitMinSpecified
    {
      get { return this.limitMinFieldSpecified; }
      set { this.limitMinFieldSpecified = value; RaisePropertyChanged("limitMinSpecified"); }
    }

		/// <summary>
		/// The upper boundary of the histogram's small value range
		/// </summary>
		public Nullable<double> limitMax
    {
      get { return this.limitMaxField; }
      set { this.limitMaxField = value; RaisePropertyChanged(_xml_element_limitMaxField); }
    }
    public bool limitMaxSpecified
    {
      get { return this.limitMaxFieldSpecified; }
      set { this.limitMaxFieldSpecified = value; RaisePropertyChanged("limitMaxSpecified"); }
    }

		/// <summary>
		/// The intensity value of each pixel in the histogram.
		/// </summary>
		[XmlArray(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
    [XmlArrayItem("Double", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    public double[] histogram
    {
      get { return this.histogramField; }
      set { this.histogramField = value; RaisePropertyChanged(_xml_element_histogramField); }
    }

		/// <summary>
		/// The number of valid pixel samples in the image.
		/// </summary>
		public Nullable<double> nsamples
    {
      get { return this.nsamplesField; }
      set { this.nsamplesField = value; RaisePropertyChanged(_xml_element_nsamplesField); }
    }
    public bool nsamplesSpecified
    {
      get { return this.nsamplesFieldSpecified; }
      set { this.nsamplesFieldSpecified = value; RaisePropertyChanged("nsamplesSpecified"); }
    }

		/// <summary>
		/// This is the maximum value of each pixel bin in the normalized histogram data, which will always be 1.0.
		/// </summary>
		public Nullable<double> resolution
    {
      get { return this.resolutionField; }
      set { this.resolutionField = value; RaisePropertyChanged(_xml_element_resolutionField); }
    }
    public bool resolutionSpecified
    {
      get { return this.resolutionFieldSpecified; }
      set { this.resolutionFieldSpecified = value; RaisePropertyChanged("resolutionSpecified"); }
    }

		/// <summary>
		/// The number of bands in the raster dataset.
		/// </summary>
		public Nullable<long> nBands
    {
      get { return this.nBandsField; }
      set { this.nBandsField = value; RaisePropertyChanged(_xml_element_nBandsField); }
    }
    public bool nBandsSpecified
    {
      get { return this.nBandsFieldSpecified; }
      set { this.nBandsFieldSpecified = value; RaisePropertyChanged("nBandsSpecified"); }
    }

		/// <summary>
		/// The covariance values for multiband images.
		/// </summary>
		[XmlArray(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
    [XmlArrayItem("Double", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
    public double[] covariances
    {
      get { return this.covariancesField; }
      set { this.covariancesField = value; RaisePropertyChanged(_xml_element_covariancesField); }
    }

		#endregion

		#region Xml Serialization

		/// <summary>
		/// Called once per child element during XML reading. The base class gets the first chance,
		/// so inherited elements take priority over these names. Returning false for an unmatched
		/// name hands the element back to the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_minField)
			{
				// The field is assigned directly here, so no change notification fires for min;
				// the mean, stddev and later branches assign through their properties and do raise
				// one.
				minField = reader.ReadBasicElement<double>();
        minFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_maxField)
			{
				maxField = reader.ReadBasicElement<double>();
        maxFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_meanField)
			{
				mean = reader.ReadBasicElement<double>();
        meanFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_stddevField)
			{
				stddev = reader.ReadBasicElement<double>();
        stddevFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_limitMinField)
			{
				limitMin = reader.ReadBasicElement<double>();
        limitMinFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_limitMaxField)
			{
				limitMax = reader.ReadBasicElement<double>();
        limitMaxFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_histogramField)
			{
				// Only the array is replaced; there is no flag to set, and an absent element
				// leaves any earlier array in place.
				histogram = reader.ReadCIMSimpleArrayElement<Double>();
				return true;
			}

			if (reader.Name == _xml_element_nsamplesField)
			{
				nsamples = reader.ReadBasicElement<double>();
        nsamplesFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_resolutionField)
			{
				resolution = reader.ReadBasicElement<double>();
        resolutionFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_nBandsField)
			{
				nBands = reader.ReadBasicElement<long>();
        nBandsFieldSpecified = true;
				return true;
			}

			if (reader.Name == _xml_element_covariancesField)
			{
				covariances = reader.ReadCIMSimpleArrayElement<Double>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the base elements first, then these members in a fixed order that matches the
		/// names ReadXmlElement recognises.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			if (minSpecified) writer.WriteElement(_xml_element_minField, min, false);
			if (maxSpecified) writer.WriteElement(_xml_element_maxField, max, false);
			if (meanSpecified) writer.WriteElement(_xml_element_meanField, mean, false);
			if (stddevSpecified) writer.WriteElement(_xml_element_stddevField, stddev, false);
			if (limitMinSpecified) writer.WriteElement(_xml_element_limitMinField, limitMin, false);
			if (limitMaxSpecified) writer.WriteElement(_xml_element_limitMaxField, limitMax, false);
			writer.WriteArrayElement(_xml_element_histogramField, histogram, false);
			if (nsamplesSpecified) writer.WriteElement(_xml_element_nsamplesField, nsamples, false);
			if (resolutionSpecified) writer.WriteElement(_xml_element_resolutionField, resolution, false);
			if (nBandsSpecified) writer.WriteElement(_xml_element_nBandsField, nBands, false);
			writer.WriteArrayElement(_xml_element_covariancesField, covariances, false);
		}

		#endregion

		#region Json Serialization
		/// <summary>
		/// JSON output is decided by the values themselves and related checks, not by the Specified
		/// flags.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // min/max/mean/stddev
      if (minField.GetValueOrDefault() != double.MaxValue)
      {
        if (minField.HasValue)
        {
          jObject.AddValueProperty(_xml_element_minField.AsJsonName(), minField.Value, default(double?), settings);
        }
        if (maxField.HasValue)
        {
          jObject.AddValueProperty(_xml_element_maxField.AsJsonName(), maxField.Value, default(double?), settings);
        }
        if (meanField.HasValue)
        {
          jObject.AddValueProperty(_xml_element_meanField.AsJsonName(), meanField.Value, default(double?), settings);
        }
        if (stddevField.HasValue)
        {
          jObject.AddValueProperty(_xml_element_stddevField.AsJsonName(), stddevField.Value, default(double?), settings);
        }
      }

      // histogram and histogram props
      var nSamples = 0d;
      if (nsamplesField.HasValue)
      {
        nSamples = nsamplesField.Value;
      }
      // The limits and the bin array go out together or not at all. Example: a histogram of 256
      // bins, resolution 1, limitMin 0 and limitMax 255 emits all three. The same data with
      // limitMin 10 and limitMax 5, with resolution 0, or with an empty array emits none of them,
      // even though the limits hold values.
      if (histogramField != null && histogramField.Length > 0 &&
        resolutionField.HasValue && resolutionField.Value > 0.0 &&
        limitMinField.HasValue && limitMaxField.HasValue && limitMinField.Value <= limitMaxField.Value)
      {
        jObject.AddValueProperty(_xml_element_limitMinField.AsJsonName(), limitMinField.Value, default(double?), settings);
        jObject.AddValueProperty(_xml_element_limitMaxField.AsJsonName(), limitMaxField.Value, default(double?), settings);
        jObject.AddSimpleArrayProperty(_xml_element_histogramField.AsJsonName(), histogramField);
      }
      jObject.AddValueProperty(_xml_element_nsamplesField.AsJsonName(), nSamples, 0d, settings);
      // Resolution is written whenever it has a value, independent of whether the histogram block
      // above was emitted.
      if (resolutionField.HasValue)
      {
        jObject.AddValueProperty(_xml_element_resolutionField.AsJsonName(), resolutionField.Value, default(double?), settings);
      }

      // Band count and covariances are written only for more than one band. A single-band object
      // therefore loses nBands in JSON even when nBandsSpecified is true. The long is written as a
      // double.
      if (nBandsField.HasValue && nBandsField.Value > 1)
      {
        jObject.AddValueProperty(_xml_element_nBandsField.AsJsonName(), (double)nBandsField.Value, default(double?), settings);
        jObject.AddSimpleArrayProperty(_xml_element_covariancesField.AsJsonName(), covariancesField);
      }
    }

    /// <summary>
    /// Reads into a local so the member is left unchanged when the key is absent. The JSON key is
    /// derived from the XML name through AsJsonName. The returned flag lets callers mark the member
    /// as specified only when a value was actually read.
    /// </summary>
    private bool TrySetNullableMember(JObject jObject, string xmlName, ref Nullable<double> member)
    {
      double result = 0;
      bool valueSet = jObject.TrySetSimpleMember(xmlName.AsJsonName(), ref result);
      if (valueSet)
      {
        member = result;
      }
      return valueSet;
    }

    /// <summary>
    /// Members are assigned through their fields, so no change notifications fire while loading
    /// from JSON. Each scalar found also sets its Specified flag, so a later XML write emits
    /// exactly the scalars that were present in the JSON.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      if (TrySetNullableMember(jObject, _xml_element_minField, ref minField))
      {
        this.minFieldSpecified = true;
      }
      if (TrySetNullableMember(jObject, _xml_element_maxField, ref maxField))
      {
        this.maxFieldSpecified = true;
      }
      if (TrySetNullableMember(jObject, _xml_element_meanField, ref meanField))
      {
        this.meanFieldSpecified = true;
      }
      if (TrySetNullableMember(jObject, _xml_element_stddevField, ref stddevField))
      {
        this.stddevFieldSpecified = true;
      }

      if (TrySetNullableMember(jObject, _xml_element_limitMinField, ref limitMinField))
      {
        this.limitMinFieldSpecified = true;
      }
      if (TrySetNullableMember(jObject, _xml_element_limitMaxField, ref limitMaxField))
      {
        limitMaxFieldSpecified = true;
      }
      // If the key is absent, the existing array is kept rather than cleared.
      jObject.TrySetSimpleArrayMember(_xml_element_histogramField.AsJsonName(), ref histogramField);

      if (TrySetNullableMember(jObject, _xml_element_nsamplesField, ref nsamplesField))
      {
        this.nsamplesFieldSpecified = true;
      }
      if (TrySetNullableMember(jObject, _xml_element_resolutionField, ref resolutionField))
      {
        this.resolutionFieldSpecified = true;
      }
      long nbands = 0;
      if (jObject.TrySetSimpleMember(_xml_element_nBandsField.AsJsonName(), ref nbands))
      {
        this.nBandsField = nbands;
        nBandsFieldSpecified = true;
      }
      jObject.TrySetSimpleArrayMember(_xml_element_covariancesField.AsJsonName(), ref covariancesField);
    }

    /// <summary>
    /// Creates a StatsHistogram object from JSON.
    /// </summary>
    /// <param name="json">JSON object</param> 
    /// <returns>StatsHistogram</returns>
    public static StatsHistogram FromJson(string json)
		{
      // Passes no deserialization settings, so the JsonUtils defaults apply.
      return JsonUtils.FromJson<StatsHistogram>(json, null);
		}

    /// <summary>
    /// Produces a JSON representation of this StatsHistogram.
    /// </summary>
    /// <param name="settings">Serialization settings (optional).</param>
    /// <returns>JSON string.</returns>
    /// <remarks>Note: The JSON string could be sent to a WebGIS or other non-ArcGIS client.  Certain object types may not be supported by
    /// other clients.</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
		{
      return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Binary Serialization
		/// <summary>
		/// The format of the binary stream is defined entirely by BinaryUtil; this class adds no
		/// members of its own to it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is passed to BinaryUtil in every case, whatever writeCLSID is set to.
			BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
		}
		#endregion
	}
}
