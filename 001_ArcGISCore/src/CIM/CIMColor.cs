using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base CIM class for color.
  /// </summary>
  /// <remarks>
  /// <para>Use one of the CIMColor class constructors in code. Some colors use chromaticity the x, y, z coordinates to locate color in the XYZ color space</para>
  /// </remarks>
	public abstract partial class CIMColor : CIMObject, IEquatable<CIMColor>
  {
    /// <summary>The index of the alpha component in this color model's values.</summary>
    protected abstract short AlphaIndex();

    /// <summary>Fills Values with this color model's default components when it is empty.</summary>
    protected abstract void CreateDefaultValues();

    private const string _xml_element_ColorSpace = "ColorSpace";
    private const string _xml_element_Values = "Values";

    private const string _json_property_colorSpace = "colorSpace";
    private const string _json_property_values = "values";

    private CIMColorSpace _colorSpace;
    private double[] _values;

    /// <summary>
    /// Default alpha value.
    /// </summary>
    protected static double sDefaultAlpha = 100.0;

    /// <summary>
    /// CIMColor protected constructor
    /// </summary>
    protected CIMColor() { }

    /// <summary>
    /// Alpha channel for the color between 0.0 and 100.0.
    /// </summary>
    /// /// <value>A float value between 0.0 to 100.0</value>
    [XmlIgnore]
    public float Alpha
    {
      // The stored double is narrowed to float. A stored 33.3 reads back as about 33.29999923706,
      // so comparing Alpha to the stored double can fail.
      get { return (float)GetAlphaValue(); }
      set { SetAlphaValue(value); }
    }

    /// <summary>
    /// Creates a CIMColor object from the XML string.
    /// </summary>
    /// <param name="colorObjectXml">String representing color object XML</param>
    /// <returns>CIMColor object or null if the XML string is invalid</returns>
    public static CIMColor GetColorObject(string colorObjectXml)
    {
      if (String.IsNullOrEmpty(colorObjectXml))
        return null;

      // The result stays null when no tag matches or when deserialization throws. Callers must
      // treat null as "not a readable color".
      CIMColor color = null;
      try
      {
        string CIMRGBColorTag = "<CIMRGBColor";
        string CIMXYZColorTag = "<CIMXYZColor";
        // This tag is "<CIMSpotColor", so a match deserializes a CIMSpotColor even though the
        // local is named for CMYK. The real "<CIMCMYKColor" tag is checked last.
        string CIMCMYKColorTag = "<CIMSpotColor";
        string CIMLABColorTag = "<CIMLABColor";
        string CIMHSVColorTag = "<CIMHSVColor";
        string CIMHSLColorTag = "<CIMHSLColor";
        string CIMGrayColorTag = "<CIMGrayColor";
        string CMYKColor = "<CIMCMYKColor";

        // The input must begin exactly with one of these tags. Leading whitespace or an XML
        // declaration matches none of them, so the method returns null. An input shorter than a
        // tag makes Substring throw, and the catch below turns that into null as well.
        if (colorObjectXml.Substring(0, CIMRGBColorTag.Length) == CIMRGBColorTag)
          color = XmlUtil.DeserializeXML<CIMRGBColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CIMXYZColorTag.Length) == CIMXYZColorTag)
          color = XmlUtil.DeserializeXML<CIMXYZColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CIMCMYKColorTag.Length) == CIMCMYKColorTag)
          color = XmlUtil.DeserializeXML<CIMSpotColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CIMLABColorTag.Length) == CIMLABColorTag)
          color = XmlUtil.DeserializeXML<CIMLABColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CIMHSVColorTag.Length) == CIMHSVColorTag)
          color = XmlUtil.DeserializeXML<CIMHSVColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CIMHSLColorTag.Length) == CIMHSLColorTag)
          color = XmlUtil.DeserializeXML<CIMHSLColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CIMGrayColorTag.Length) == CIMGrayColorTag)
          color = XmlUtil.DeserializeXML<CIMGrayColor>(colorObjectXml, false);
        else if (colorObjectXml.Substring(0, CMYKColor.Length) == CMYKColor)
          color = XmlUtil.DeserializeXML<CIMCMYKColor>(colorObjectXml, false);
      }
      catch { }

      return color;
    }

    /// <summary>
    /// Checks if the two colors have the same value, and are of the same color type.
    /// </summary>
    /// <param name="color1">A CIMColor</param>
    /// <param name="color2">A CIMColor</param>
    /// <returns>True if both colors are equal, else false</returns>
    public static bool AreEqual(CIMColor color1, CIMColor color2)
    {
      if (color1 is null && color2 is null) return true;
      if (color1 is null || color2 is null) return false;

      // Colors of different concrete types are never equal, even if their component arrays hold
      // the same numbers. For example, RGB {0,0,0,100} does not equal HSV {0,0,0,100}.
      if (color1.GetType() != color2.GetType()) return false;

      // Spot colors are compared by Name, Tint, Alpha and color space rather than by the Values
      // array. This branch has to run before the array comparison below.
      CIMSpotColor spotColor1 = color1 as CIMSpotColor;
      if (!(spotColor1 is null))
      {
        CIMSpotColor spotColor2 = color2 as CIMSpotColor;
        if (!(spotColor2 is null))
        {
          if ((string.Compare(spotColor1.Name, spotColor2.Name) != 0) ||
            (spotColor1.Tint != spotColor2.Tint) ||
            (spotColor1.Alpha != spotColor2.Alpha))
            return false;

          // The spot color space operator compares name, book ID, reference flag and both colors
          // by value. A color space that is not a CIMSpotColorSpace becomes null here, so two
          // non-spot spaces compare equal.
          CIMSpotColorSpace spotColorSpace1 = spotColor1.ColorSpace as CIMSpotColorSpace;
          CIMSpotColorSpace spotColorSpace2 = spotColor2.ColorSpace as CIMSpotColorSpace;
          return spotColorSpace1 == spotColorSpace2;
        }
      }

      // If both Values arrays are null, the colors are equal. If only one is null, they are not.
      if (!((color1.Values != null) || (color2.Values != null))) return true;
      if (!((color1.Values != null) && (color2.Values != null))) return false;

      int val1Len = color1.Values.Length, val2Len = color2.Values.Length;
      if (val1Len != val2Len) return false;

      for (int i = 0; i < val1Len; i++)
      {
        // Values are compared exactly, with no tolerance. A NaN component never equals itself, so
        // a color holding NaN is not equal to its own copy.
        if (color1.Values[i] != color2.Values[i]) return false;
      }
      return true;
    }

    /// <summary>
    /// This hash must stay consistent with AreEqual. Spot colors hash the same fields that AreEqual
    /// compares, and other colors hash the array contents element by element.
    /// </summary>
    private static int GetHashCodeImpl(CIMColor color)
    {
      if (color is null)
        return 0;

      CIMSpotColor spotColor = color as CIMSpotColor;
      // This tuple mirrors the fields the spot branch of AreEqual checks. Adding a field to one
      // without the other breaks hashed collections.
      if (!(spotColor is null))
        return (spotColor.Name, spotColor.Tint, spotColor.Alpha, spotColor.ColorSpace as CIMSpotColorSpace).GetHashCode();

      // A null Values array hashes to 0, the same as a null color.
      if (color.Values == null)
        return 0;

      // The structural hash uses element values rather than array identity. Two separate arrays
      // holding {255,0,0,100} therefore hash alike, which matches the element-wise equality.
      return ((System.Collections.IStructuralEquatable)color.Values).GetHashCode(EqualityComparer<double>.Default);
    }

    /// <summary>
    /// Creates a fully transparent RGB color with all components set to 0.
    /// </summary>
    public static CIMColor NoColor()
    {
      // The four slots are the RGB components plus alpha, and they are all zero here. Alpha is the
      // last slot, so the color is fully transparent. ColorSpace is left unset.
      CIMRGBColor noColor = new CIMRGBColor();
      noColor.Values = new double[4];
      return noColor;
    }

    /// <summary>
    /// Creates a CMYK color.
    /// </summary>
    /// <param name="c">A percentage between 0.0 to 100.0. </param>
    /// <param name="m">A percentage between 0.0 to 100.0. </param>
    /// <param name="y">A percentage between 0.0 to 100.0. </param>
    /// <param name="k">A percentage between 0.0 to 100.0. Defaults to 50.</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateCMYKColor(double c = 0.0, double m = 0.0, double y = 0.0, double k = 50.0, double alpha = 100.0)
    {
      CIMCMYKColor cmykColor = new CIMCMYKColor();
      // The array order is C, M, Y, K, alpha, which gives five slots. The default call yields
      // {0,0,0,50,100}, a 50% black at full opacity.
      cmykColor.Values = new double[] { c, m, y, k, alpha };
      return cmykColor;
    }

    /// <summary>
    /// Creates a RGB color.
    /// </summary>
    /// <param name="r">A value between 0.0 to 255.0.</param>
    /// <param name="g">A value between 0.0 to 255.0.</param>
    /// <param name="b">A value between 0.0 to 255.0.</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateRGBColor(double r, double g, double b, double alpha = 100.0)
    {
      CIMRGBColor rgbColor = new CIMRGBColor();
      // The array order is R, G, B, alpha. GetColorComponent and SetColorComponent index into this
      // layout.
      rgbColor.Values = new double[] { r, g, b, alpha };
      return rgbColor;
    }

    /// <summary>
    /// Creates a CIELAB color.
    /// </summary>
    /// <param name="l">lightness component. A value between 0.0 and 100.0.</param>
    /// <param name="a">a chromaticity component. A value between 0.0 to 100.0 .</param>
    /// <param name="b">b chromaticity component. A value between 0.0 to 100.0 .</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateLABColor(double l, double a, double b, double alpha = 100.0)
    {
      CIMLABColor labColor = new CIMLABColor();
      labColor.Values = new double[] { l, a, b, alpha };
      return labColor;
    }

    /// <summary>
    /// Creates a HSV color.
    /// </summary>
    /// <param name="h">hue component. A value between 0.0 to 360.0 .</param>
    /// <param name="s">saturation component. A value between 0.0 to 100.0 .</param>
    /// <param name="v">value component. A value between 0.0 to 100.0 .</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateHSVColor(double h, double s, double v, double alpha = 100.0)
    {
      CIMHSVColor hsvColor = new CIMHSVColor();
      hsvColor.Values = new double[] { h, s, v, alpha };
      return hsvColor;
    }

    /// <summary>
    /// Creates a HSL color.
    /// </summary>
    /// <param name="h">HUE component. A value between 0.0 to 360.0.</param>
    /// <param name="s">Saturation component. A value between 0.0 to 100.0.</param>
    /// <param name="l">Luminance component. A value between 0.0 to 100.0.</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateHSLColor(double h, double s, double l, double alpha = 100.0)
    {
      CIMHSLColor hslColor = new CIMHSLColor();
      hslColor.Values = new double[] { h, s, l, alpha };
      return hslColor;
    }

    /// <summary>
    /// Creates a Gray color.
    /// </summary>
    /// <param name="l">percentage or fractional value of luminance.</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateGrayColor(double l, double alpha = 100.0)
    {
      CIMGrayColor grayColor = new CIMGrayColor();
      // Gray colors have only two slots, luminance then alpha. Alpha is at index 1 here, unlike
      // the four-slot models.
      grayColor.Values = new double[] { l, alpha };
      return grayColor;
    }

    /// <summary>
    /// Creates a XYZ color.
    /// </summary>
    /// <param name="x">chromaticity component. A value between 0.0 to 100.0 .</param>
    /// <param name="y">chromaticity component. A value between 0.0 to 100.0 .</param>
    /// <param name="z">chromaticity component. A value between 0.0 to 100.0 .</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateXYZColor(double x, double y, double z, double alpha = 100.0)
    {
      CIMXYZColor xyzColor = new CIMXYZColor();
      xyzColor.Values = new double[] { x, y, z, alpha };
      return xyzColor;
    }

    /// <summary>
    /// Creates a Spot color.
    /// </summary>
    /// <param name="name">The name of spot color.</param>
    /// <param name="colorSpace">Color space of this color.</param>
    /// <param name="tint">A percentage between 0.0 to 100.0.</param>
    /// <param name="alpha">A percentage between 0.0 to 100.0. Defaults to 100 (opaque).</param>
    public static CIMColor CreateSpotColor(string name, CIMSpotColorSpace colorSpace, double tint, double alpha = 100.0)
    {
      CIMSpotColor spotColor = new CIMSpotColor();
      // Spot Values hold only tint and alpha. The color space object is shared by reference, not
      // copied.
      spotColor.Values = new double[] { tint, alpha };
      spotColor.ColorSpace = colorSpace;
      return spotColor;
    }

    /// <summary>
    /// Modify one of the color components for this color.
    /// </summary>
    /// <param name="index">Index (0-based) for this color component.<br />
    /// <list type="bullet">
    /// <item><description> RGB: 0 = Red, 1 = Green, 2 = Blue, 3 = Alpha</description></item>
    /// <item><description> HSV: 0 = Hue, 1 = Saturation, 2 = Value, 3 = Alpha</description></item>
    /// <item><description> HSL: 0 = Hue, 1 = Saturation, 2 = Luminance, 3 = Alpha</description></item>
    /// <item><description> GRAY: 0 = Gray, 1 = Alpha</description></item>
    /// <item><description> CMYK: 0 = Cyan, 1 = Magenta, 2 = Yellow, 3 = Black, 4 = Alpha</description></item>
    /// <item><description> CIE XYZ: 0 = X, 1 = Y, 2 = Z, 3 = Alpha</description></item>
    /// <item><description> CIE LAB: 0 = L*, 1 = A*, 2 = B*, 3 = Alpha</description></item>
    /// <item><description> SPOT: 0 = Tint, 1 = Alpha, (Spot color space has 4 more color components which cannot be accessed by this method, because they are represented by CIMColor object themselves)</description></item>
    /// </list>
    /// </param>
    /// <param name="value">The value of this color component.</param>
    /// <exception cref="System.Exception">Thrown an exception, if index is invalid.</exception>
    public void SetColorComponent(long index, double value)
    {
      // CreateDefaultValues runs first so that Values is populated before Count() reads it.
      CreateDefaultValues();
      // Valid indices are 0 through Values.Length − 1. A four-slot RGB color accepts 0 to 3 and
      // rejects 4.
      if (index < 0 || index >= Values.Count())
        throw new System.Exception("Incorrect index for color component");
      // This writes straight into the existing array. Values does not raise PropertyChanged here,
      // because the property setter is never called.
      Values[index] = value;
    }

    /// <summary>
    /// Retrieve one of the color components for this color.
    /// </summary>
    /// <param name="index">Index (0-based) for this color component.<br />
    /// <list type="bullet">
    /// <item><description> RGB: 0 = Red, 1 = Green, 2 = Blue, 3 = Alpha</description></item>
    /// <item><description> HSV: 0 = Hue, 1 = Saturation, 2 = Value, 3 = Alpha</description></item>
    /// <item><description> HSL: 0 = Hue, 1 = Saturation, 2 = Luminance, 3 = Alpha</description></item>
    /// <item><description> GRAY: 0 = Gray, 1 = Alpha</description></item>
    /// <item><description> CMYK: 0 = Cyan, 1 = Magenta, 2 = Yellow, 3 = Black, 4 = Alpha</description></item>
    /// <item><description> CIE XYZ: 0 = X, 1 = Y, 2 = Z, 3 = Alpha</description></item>
    /// <item><description> CIE LAB: 0 = L*, 1 = A*, 2 = B*, 3 = Alpha</description></item>
    /// <item><description> SPOT: 0 = Tint, 1 = Alpha, (Spot color space has 4 more color components which cannot be accessed by this method, because they are represented by CIMColor object themselves)</description></item>
    /// </list>
    /// </param>
    /// <exception cref="System.Exception">Thrown an exception, if index is invalid.</exception>
    public double GetColorComponent(long index)
    {
      CreateDefaultValues();
      if (index < 0 || index >= Values.Count())
        throw new System.Exception("Incorrect index for color component");
      return Values[index];
    }

    /// <summary>
    /// Modify the alpha component for a color.
    /// </summary>
    /// <param name="val">A value between 0.0 to 100.0.</param>
    /// <exception cref="System.Exception">Thrown an exception, if index is invalid.</exception>
    public void SetAlphaValue(double val)
    {
      // Values must exist before AlphaIndex is used as an index. Out-of-range indices surface as
      // the exception from SetColorComponent.
      CreateDefaultValues();
      try
      {
        SetColorComponent(AlphaIndex(), val);
      }
      catch (System.Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Retrieve the alpha component for this color.
    /// </summary>
    /// <exception cref="System.Exception">Thrown an exception, if index is invalid.</exception>
    public double GetAlphaValue()
    {
      CreateDefaultValues();
      try
      {
        // The alpha slot position comes from AlphaIndex, so it follows each model's array layout.
        return GetColorComponent(AlphaIndex());
      }
      catch (System.Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Indicates whether the current object is equal to another color.
    /// </summary>
    /// <param name="other">A CIMColor to compare with this object</param>
    /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
    public bool Equals(CIMColor other) => CIMColor.AreEqual(this, other);

    ///<summary>
    ///Indicates whether this instance and a specified object are equal.
    ///</summary>
    /// <param name="other">Another object to compare to.</param>
    /// <returns>
    /// True if <paramref name="other"/> and this instance represent the same color and are of the same type.
    ///</returns>
  public override bool Equals(object other) => Equals(other as CIMColor);

    ///<summary>
    /// Gets a hash code for this instance. This function returns
    /// the same hash code for two CIMColor objects if the Values property for both the objects have the same value.
    ///</summary>
    /// <returns>
    /// A hash code for the current object.
    ///</returns>
  public override int GetHashCode() => GetHashCodeImpl(this);

    /// <summary>
    /// Checks if the two colors have the same value, and are of the same color type.
    /// </summary>
    /// <param name="color1">A CIMColor</param>
    /// <param name="color2">A CIMColor</param>
    /// <returns>True if <paramref name="color1"/> == <paramref name="color2"/>, else false</returns>
    public static bool operator ==(CIMColor color1, CIMColor color2) => CIMColor.AreEqual(color1, color2);

    /// <summary>
    /// Checks if the two colors have the different value, or are not of the same color type.
    /// </summary>
    /// <param name="color1">A CIMColor</param>
    /// <param name="color2">A CIMColor</param>
    /// <returns>True if <paramref name="color1"/> != <paramref name="color2"/>, else false</returns>
    public static bool operator !=(CIMColor color1, CIMColor color2) => !CIMColor.AreEqual(color1, color2);

    #region Properties
    ///<summary>Colorspace for this color <br />
    ///Default value is CIMRGBColorSpace</summary>
    public CIMColorSpace ColorSpace
    {
      get { return _colorSpace; }
      set
      {
        _colorSpace = value;
        RaisePropertyChanged(nameof(ColorSpace));
      }
    }
    ///<summary>Array of color component values. (array size depends on the color).</summary>
    public double[] Values
    {
      get { return _values; }
      set
      {
        _values = value;
        RaisePropertyChanged(nameof(Values));
      }
    }
    #endregion

    #region Xml serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first. False is returned for names this class does not own, so the
      // caller can handle or skip them.
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_ColorSpace)
      {
        // The fields are assigned directly rather than through the properties, so loading raises
        // no PropertyChanged.
        _colorSpace = reader.ReadCIMElement<CIMColorSpace>();
        return true;
      }
      else if (reader.Name == _xml_element_Values)
      {
        _values = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The write order must match what ReadXmlElement accepts. Reading goes by element name, so
      // the order is not required there.
      base.WriteXmlElements(writer);
      writer.WriteElement<CIMColorSpace>(_xml_element_ColorSpace, _colorSpace);
      writer.WriteArrayElement(_xml_element_Values, _values);
    }
    #endregion

    #region JSON serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_colorSpace, _colorSpace, settings);
      jObject.AddSimpleArrayProperty(_json_property_values, _values);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // A missing member leaves the current field value unchanged instead of clearing it.
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_colorSpace, ref _colorSpace, settings);
      JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_values, ref _values);
    }
    #endregion

    #region Binary serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The read order must mirror Serialize exactly: base fields, then color space, then values.
      _colorSpace = reader.ReadCIMObject() as CIMColorSpace;
      _values = reader.ReadDoubleArray();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The base is called with false, so only the concrete class decides whether a class ID
      // precedes the data.
      base.Serialize(writer, false);

      // The color space is written before the values, matching the read order in Deserialize.
      _colorSpace.WriteCIMObject(writer);
      writer.WriteSimpleArray(_values);
    }
    #endregion
  }

  /// <summary>
  /// CIM Class defining the colorspace for a spotcolor
  /// </summary>
  /// <remarks>
  /// <para>The CIMSpotColorSpace is essentially just like the CIMCMYKColorSpace, but also accompanied with the four color components from that source color.</para>
  /// <para>Equality:<para>Two spotcolorspaces are equal if the names are equal, there is equality in the alternative colors, the book colors, the book IDs, and the isReferenced attribute is the same.</para></para>
  /// </remarks>
  public class CIMSpotColorSpace : CIMColorSpace, IEquatable<CIMSpotColorSpace>
  {
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_AlternativeColor = "AlternativeColor";
    private const string _xml_element_BookColor = "BookColor";
    private const string _xml_element_BookID = "BookID";
    private const string _xml_element_IsReferencedColor = "IsReferencedColor";

    private const string _json_property_description = "description";
    private const string _json_property_name = "name";
    private const string _json_property_alternativeColor = "alternativeColor";
    private const string _json_property_bookColor = "bookColor";
    private const string _json_property_bookID = "bookID";
    private const string _json_property_isReferencedColor = "isReferencedColor";

    /// <summary>
    /// class id for Spot colorspace
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(724739834U, 0xEFB0, 0x49DB, 0xB7, 0x22, 0x03, 0xBC, 0x02, 0x88, 0x88, 0x3D);

    private string _description;
    private string _name;
    private CIMColor _alternativeColor;
    private CIMColor _bookColor;
    private string _bookID;
    private bool _isReferencedColor;

    /// <summary>
    /// CIMSpotColorSpace parameterless constructor
    /// </summary>
    public CIMSpotColorSpace() { }

    /// <summary>
    /// Description is not part of equality or of the hash. Two spaces that differ only in
    /// description are equal.
    /// </summary>
    private static bool AreEqual(CIMSpotColorSpace spotColorSpace1, CIMSpotColorSpace spotColorSpace2)
    {
      if (spotColorSpace1 is null && spotColorSpace2 is null) return true;
      if (spotColorSpace1 is null || spotColorSpace2 is null) return false;

      if (string.Compare(spotColorSpace1.Name, spotColorSpace2.Name) != 0)
        return false;
      if (string.Compare(spotColorSpace1.BookID, spotColorSpace2.BookID) != 0)
        return false;
      if (spotColorSpace1.IsReferencedColor != spotColorSpace2.IsReferencedColor)
        return false;
      // AlternativeColor and BookColor use CIMColor's == operator, so they are compared by value,
      // and two nulls count as equal.
      if (spotColorSpace1.AlternativeColor != spotColorSpace2.AlternativeColor)
        return false;
      return spotColorSpace1.BookColor == spotColorSpace2.BookColor;
    }

    /// <summary>
    /// Indicates whether the current object is equal to another color space.
    /// </summary>
    /// <param name="other">A CIMSpotColorSpace to compare with this object</param>
    /// <returns>true if the current object is equal to the other parameter; otherwise, false.</returns>
    /// <remarks>two spotcolorspaces are equal if the names are equal, there is equality in the alternative colors, the book colors, the book ids, and the IsReferenced attribute is the same..</remarks>
  public bool Equals(CIMSpotColorSpace other) => CIMSpotColorSpace.AreEqual(this, other);

    ///<summary>
    ///Indicates whether this instance and a specified object are equal.
    ///</summary>
    /// <param name="other">Another object to compare to.</param>
    /// <returns>
    /// True if <paramref name="other"/> and this instance represent the same instance as.
    ///</returns>
    public override bool Equals(object other) => Equals(other as CIMSpotColorSpace);

    ///<summary>
    /// Gets a hash code for this instance. This function returns
    /// the same hash code for two CIMSpotColorSpace objects if Names, book IDs, isReferenced, alternative color and book color are all the same.
    ///</summary>
    /// <returns>
    /// A hash code for the current object.
    ///</returns>
    public override int GetHashCode() => (Name, BookID, IsReferencedColor, AlternativeColor, BookColor).GetHashCode();

    /// <summary>
    /// Checks if the two colorspaces are the same. Two spotcolorspaces are equal if the names are equal, there is equality in the alternative colors, the book colors, the book ids, and the IsReferenced attribute is the same.
    /// </summary>
    /// <param name="sp1">A CIMSpotColorSpace</param>
    /// <param name="sp2">A CIMSpotColorSpace</param>
    /// <returns>True if <paramref name="sp1"/> == <paramref name="sp2"/>, else false</returns>
    public static bool operator ==(CIMSpotColorSpace sp1, CIMSpotColorSpace sp2) => CIMSpotColorSpace.AreEqual(sp1, sp2);

    /// <summary>
    /// Checks if the two colorspaces are the different.  Two spotcolorspaces are equal if the names are equal, there is equality in the alternative colors, the book colors, the book ids, and the IsReferenced attribute is the same.
    /// </summary>
    /// <param name="sp1">A CIMSpotColorSpace</param>
    /// <param name="sp2">A CIMSpotColorSpace</param>
    /// <returns>True if <paramref name="sp1"/> != <paramref name="sp2"/>, else false</returns>
    public static bool operator !=(CIMSpotColorSpace sp1, CIMSpotColorSpace sp2) => !CIMSpotColorSpace.AreEqual(sp1, sp2);

    #region Properties
    /// <summary>
    /// Description of this colorspace.
    /// </summary>
    public string Description
    {
      get { return _description; }
      set
      {
        _description = value;
        RaisePropertyChanged(nameof(Description));
      }
    }
    /// <summary>
    /// Name of the Spot color. This may be the common name (i.e. Pantone Green Co) or an obscure name (i.e. PANTONE 376 CV).
    /// </summary>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(nameof(Name));
      }
    }
    /// <summary>
    /// Alternative color that will be used to render the Spot color.
    /// </summary>
    public CIMColor AlternativeColor
    {
      get { return _alternativeColor; }
      set
      {
        _alternativeColor = value;
        RaisePropertyChanged(nameof(AlternativeColor));
      }
    }
    /// <summary>
    /// Pantone book color, set by a swatch book add-in.
    /// </summary>
    public CIMColor BookColor
    {
      get { return _bookColor; }
      set
      {
        _bookColor = value;
        RaisePropertyChanged(nameof(BookColor));
      }
    }
    /// <summary>
    /// Name of the book that the original Spot color may be found in.
    /// </summary>
    public string BookID
    {
      get { return _bookID; }
      set
      {
        _bookID = value;
        RaisePropertyChanged(nameof(BookID));
      }
    }
    /// <summary>
    /// If true, <seealso cref="AlternativeColor"/> and <seealso cref="BookColor"/> are shared by color spaces which reference them.
    /// </summary>
    public bool IsReferencedColor
    {
      get { return _isReferencedColor; }
      set
      {
        _isReferencedColor = value;
        RaisePropertyChanged(nameof(IsReferencedColor));
      }
    }
    #endregion

    #region Xml serialization
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<String>();
        return true;
      }
      else if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<String>();
        return true;
      }
      else if (reader.Name == _xml_element_AlternativeColor)
      {
        _alternativeColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      else if (reader.Name == _xml_element_BookColor)
      {
        _bookColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      else if (reader.Name == _xml_element_BookID)
      {
        _bookID = reader.ReadBasicElement<String>();
        return true;
      }
      else if (reader.Name == _xml_element_IsReferencedColor)
      {
        _isReferencedColor = reader.ReadBasicElement<Boolean>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<String>(_xml_element_Description, _description);
      writer.WriteElement<String>(_xml_element_Name, _name);
      writer.WriteElement<CIMColor>(_xml_element_AlternativeColor, _alternativeColor);
      writer.WriteElement<CIMColor>(_xml_element_BookColor, _bookColor);
      writer.WriteElement<String>(_xml_element_BookID, _bookID);
      writer.WriteElement<Boolean>(_xml_element_IsReferencedColor, _isReferencedColor);
    }
    #endregion

    #region JSON serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Null strings are still written as JSON properties, so a round trip keeps them as null.
      jObject.AddValueProperty(_json_property_description, _description, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_name, _name, skipNullOrEmptyValue: false);
      jObject.AddCIMObjectProperty(_json_property_alternativeColor, _alternativeColor, settings);
      jObject.AddCIMObjectProperty(_json_property_bookColor, _bookColor, settings);
      jObject.AddValueProperty(_json_property_bookID, _bookID, skipNullOrEmptyValue: false);
      // The reference flag passes false as its default value, the same as the field's default.
      jObject.AddValueProperty(_json_property_isReferencedColor, _isReferencedColor, defaultValue: false, settings: settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      // Both colors are replaced outright. A missing member yields whatever TryGetCIMColorMember
      // returns rather than keeping the old value.
      _alternativeColor = jObject.TryGetCIMColorMember(_json_property_alternativeColor, settings);
      _bookColor = jObject.TryGetCIMColorMember(_json_property_bookColor, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_bookID, ref _bookID);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isReferencedColor, ref _isReferencedColor);
    }

    /// <summary>
    ///  Converts JSON string into the object.
    /// </summary>
    /// <param name="json">JSON encoded string representing the object.</param>
    /// <param name="settings">Defines the behavior and rules of JSON deserialization. Pass null to go with the default settings. Default settings: JsonDeserializationSettings.Default</param>
    /// <returns>An instance of the object.</returns>
    public static CIMSpotColorSpace FromJson(string json, JsonDeserializationSettings settings = null) =>
      JsonUtils.FromJson<CIMSpotColorSpace>(json, settings);

    /// <summary>
    /// Converts object into its JSON string representation.
    /// </summary>
    /// <param name="settings">Defines the behavior and rules of JSON serialization. Pass null to go with the default settings. Default settings: JsonSerializationSettings.Default</param>
    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    /// <summary>
    ///  Returns a deep copy of the object.
    /// </summary>
    public CIMSpotColorSpace Clone() =>
      ProJsonUtils.Clone(this);
    #endregion

    #region Binary serialization
    /// <summary>
    /// No class ID is read here. Fields start right after the base fields, in the order Serialize
    /// writes them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _description = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _alternativeColor = reader.ReadCIMObject() as CIMColor;
      _bookColor = reader.ReadCIMObject() as CIMColor;
      _bookID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _isReferencedColor = reader.ReadVariantBool();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class ID is written once, here, and the base is then told not to write one. That keeps
      // the ID ahead of every field.
      if (writeCLSID)
        CLSID.WriteGuid(writer);

      base.Serialize(writer, false);

      // Strings carry a character-count prefix. Reader and writer must use the same size type or
      // every later field misaligns.
      _description.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      _name.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      _alternativeColor.WriteCIMObject(writer);
      _bookColor.WriteCIMObject(writer);
      _bookID.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
      // The flag is stored as a variant bool, read back by ReadVariantBool.
      writer.WriteVariantBool(_isReferencedColor);
    }
    #endregion
  }

  /// <summary>
  /// NumericFormat for custom number labels
  /// </summary>
  public abstract class CIMNumericFormatBase : CIMNumberFormat
  {
    private const string _xml_element_AlignmentOption = "AlignmentOption";
    private const string _xml_element_AlignmentWidth = "AlignmentWidth";
    private const string _xml_element_RoundingOption = "RoundingOption";
    private const string _xml_element_RoundingValue = "RoundingValue";
    private const string _xml_element_ShowPlusSign = "ShowPlusSign";
    private const string _xml_element_UseSeparator = "UseSeparator";
    private const string _xml_element_ZeroPad = "ZeroPad";

    private const string _json_property_alignmentOption = "alignmentOption";
    private const string _json_property_alignmentWidth = "alignmentWidth";
    private const string _json_property_roundingOption = "roundingOption";
    private const string _json_property_roundingValue = "roundingValue";
    private const string _json_property_showPlusSign = "showPlusSign";
    private const string _json_property_useSeparator = "useSeparator";
    private const string _json_property_zeroPad = "zeroPad";

    /// <summary>
    /// These initializers differ from the constructor values: left versus right alignment, width 12
    /// versus 0, rounding 6 versus 2. The constructor overwrites them, so they only survive paths
    /// that skip it.
    /// </summary>
    private esriNumericAlignmentEnum _alignmentOption = esriNumericAlignmentEnum.esriAlignLeft;
    private Int32 _alignmentWidth = 12;
    private esriRoundingOptionEnum _roundingOption;
    private Int32 _roundingValue = 6;
    private Boolean _showPlusSign;
    private Boolean _useSeparator;
    private Boolean _zeroPad;

    /// <summary>
    /// CIMNumericFormatBase constructor.
    /// </summary>
    public CIMNumericFormatBase() : base()
    {
      // The assignments go through the properties, so each one raises PropertyChanged during
      // construction.
      AlignmentOption = esriNumericAlignmentEnum.esriAlignRight;
      AlignmentWidth = 0;
      RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals;
      RoundingValue = 2;
      ShowPlusSign = false;
      // The separator defaults to true here, matching the JSON default value below.
      UseSeparator = true;
      ZeroPad = false;
    }

    /// <summary>
    /// Property representing the alignment option. Defaults to right alignment.
    /// </summary>
    public esriNumericAlignmentEnum AlignmentOption
    {
      get { return _alignmentOption; }
      set
      {
        _alignmentOption = value;
        RaisePropertyChanged(nameof(AlignmentOption));
      }
    }
    /// <summary>
    /// Width of the alignment.
    /// </summary>
    public int AlignmentWidth
    {
      get { return _alignmentWidth; }
      set
      {
        _alignmentWidth = value;
        RaisePropertyChanged(nameof(AlignmentWidth));
      }
    }
    /// <summary>
    /// Property representing the rounding option.
    /// </summary>
    public esriRoundingOptionEnum RoundingOption
    {
      get { return _roundingOption; }
      set
      {
        _roundingOption = value;
        RaisePropertyChanged(nameof(RoundingOption));
      }
    }
    /// <summary>
    /// Property representing the rounding value.
    /// </summary>
    public int RoundingValue
    {
      get { return _roundingValue; }
      set
      {
        _roundingValue = value;
        RaisePropertyChanged(nameof(RoundingValue));
      }
    }
    /// <summary>
    /// Shows a plus sign for positive numbers.
    /// </summary>
    public bool ShowPlusSign
    {
      get { return _showPlusSign; }
      set
      {
        _showPlusSign = value;
        RaisePropertyChanged(nameof(ShowPlusSign));
      }
    }
    /// <summary>
    /// Uses the separator when displaying numbers in this format.
    /// </summary>
    public bool UseSeparator
    {
      get { return _useSeparator; }
      set
      {
        _useSeparator = value;
        RaisePropertyChanged(nameof(UseSeparator));
      }
    }
    /// <summary>
    /// Whether to show zeros in the fractional part of the number.
    /// </summary>
    public bool ZeroPad
    {
      get { return _zeroPad; }
      set
      {
        _zeroPad = value;
        RaisePropertyChanged(nameof(ZeroPad));
      }
    }

    #region Xml serialization

    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_AlignmentOption)
      {
        _alignmentOption = reader.ReadBasicElement<esriNumericAlignmentEnum>();
        return true;
      }
      else if (reader.Name == _xml_element_AlignmentWidth)
      {
        _alignmentWidth = reader.ReadBasicElement<Int32>();
        return true;
      }
      else if (reader.Name == _xml_element_RoundingOption)
      {
        _roundingOption = reader.ReadBasicElement<esriRoundingOptionEnum>();
        return true;
      }
      else if (reader.Name == _xml_element_RoundingValue)
      {
        _roundingValue = reader.ReadBasicElement<Int32>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowPlusSign)
      {
        _showPlusSign = reader.ReadBasicElement<Boolean>();
        return true;
      }
      else if (reader.Name == _xml_element_UseSeparator)
      {
        _useSeparator = reader.ReadBasicElement<Boolean>();
        return true;
      }
      else if (reader.Name == _xml_element_ZeroPad)
      {
        _zeroPad = reader.ReadBasicElement<Boolean>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<esriNumericAlignmentEnum>(_xml_element_AlignmentOption, _alignmentOption);
      writer.WriteElement<Int32>(_xml_element_AlignmentWidth, _alignmentWidth);
      writer.WriteElement<esriRoundingOptionEnum>(_xml_element_RoundingOption, _roundingOption);
      writer.WriteElement<Int32>(_xml_element_RoundingValue, _roundingValue);
      writer.WriteElement<Boolean>(_xml_element_ShowPlusSign, _showPlusSign);
      writer.WriteElement<Boolean>(_xml_element_UseSeparator, _useSeparator);
      writer.WriteElement<Boolean>(_xml_element_ZeroPad, _zeroPad);
    }
    #endregion

    #region JSON serialization
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The enum options are always written as their names, with no default suppression.
      // Deserialize reads them back with TrySetEnumMember.
      jObject[_json_property_alignmentOption] = _alignmentOption.ToString();
      // The default value 12 matches the field initializer, not the constructor's 0. The same
      // holds for rounding value 6 against the constructor's 2.
      jObject.AddValueProperty(_json_property_alignmentWidth, _alignmentWidth, defaultValue: 12, settings: settings);
      jObject[_json_property_roundingOption] = _roundingOption.ToString();
      jObject.AddValueProperty(_json_property_roundingValue, _roundingValue, defaultValue: 6, settings: settings);
      jObject.AddValueProperty(_json_property_showPlusSign, _showPlusSign, defaultValue: false, settings: settings);
      // The separator passes true as its default, matching the constructor.
      jObject.AddValueProperty(_json_property_useSeparator, _useSeparator, defaultValue: true, settings: settings);
      jObject.AddValueProperty(_json_property_zeroPad, _zeroPad, defaultValue: false, settings: settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetEnumMember(jObject, _json_property_alignmentOption, ref _alignmentOption);
      // A missing member keeps the value set by the constructor.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_alignmentWidth, ref _alignmentWidth);
      JsonUtils.TrySetEnumMember(jObject, _json_property_roundingOption, ref _roundingOption);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_roundingValue, ref _roundingValue);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showPlusSign, ref _showPlusSign);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useSeparator, ref _useSeparator);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_zeroPad, ref _zeroPad);
    }
    #endregion

    #region Binary serialization
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The enums travel as Int32. An unknown integer is cast through unchecked into an undefined
      // enum value.
      _alignmentOption = (esriNumericAlignmentEnum)(reader.ReadInt32());
      _alignmentWidth = reader.ReadInt32();
      _roundingOption = (esriRoundingOptionEnum)(reader.ReadInt32());
      _roundingValue = reader.ReadInt32();
      _showPlusSign = reader.ReadVariantBool();
      _useSeparator = reader.ReadVariantBool();
      _zeroPad = reader.ReadVariantBool();

    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The field order here must match Deserialize exactly. The class ID is left to the concrete
      // subclass.
      base.Serialize(writer, false);
      // Convert.ToInt32 stores the enum's underlying numeric value, which the (enum) cast in
      // Deserialize reverses.
      writer.Write(Convert.ToInt32(_alignmentOption));
      writer.Write(_alignmentWidth);
      writer.Write(Convert.ToInt32(_roundingOption));
      writer.Write(_roundingValue);
      writer.WriteVariantBool(_showPlusSign);
      writer.WriteVariantBool(_useSeparator);
      writer.WriteVariantBool(_zeroPad);
    }
    #endregion
  }
}
