using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// This class is abstract and can never be constructed directly.
  /// </summary>
  /// <remarks>
  /// - The CIMNumberFormat is the base class used for formatting numbers for presentation purposes. 
  /// For example, in a table, a number that is 2000000 could be formated using a <see cref="CIMNumericFormat"/> object
  ///  so that it is presented as 2 million (rounded to the nearest million). 
  /// The formating objects provide formatting capabilities to specify a suffix, or to specify a factor to scale the number must be multipled by, 
  /// and to specify the number of decimal places, and the alignment. 
  /// The CIMNumberformat does not affect the underlying value of the number.
  /// </remarks>
  public abstract class CIMNumberFormat : CIMObject
  {
    #region Xml

    /// <summary>Reads the XML element.</summary>
    /// <param name="reader">The XmlReader object passed by the project item provider.</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // This layer adds no elements of its own, so it only reports what the base consumed.
      if (base.ReadXmlElement(reader)) return true;

      return false;
    }


    /// <summary>Writes the XML elements.</summary>
    /// <param name="writer">The XmlWriter object passed by the project item provider.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }
    #endregion

    #region Json

    /// <summary>
    /// No members are added at this level; derived classes write theirs after calling this.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

    }

    #endregion

    #region Binary

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    /// <summary>
    /// The class id flag is not passed on: the base is always called with false, so any id comes
    /// from the derived class alone.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, false);
    }
    #endregion

    #region General Members


    #endregion

  }
}
