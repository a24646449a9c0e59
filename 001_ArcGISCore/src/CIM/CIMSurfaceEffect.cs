/*
 * Abstract base for surface effects that adds no state of its own: every XML, JSON and binary
 * override only delegates to CIMObject, so a subclass's data follows the base data directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.Internal.CIM;

#pragma warning disable CA1416

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines the base for all the surface effect.
  /// </summary>
  public abstract class CIMSurfaceEffect : CIMObject
  {
    protected CIMSurfaceEffect()
    //DO NOT CHANGE THE constructor ancestry
      : base()
    {
    }


    #region Xml Element Name Constants
    #endregion

    #region Private Members
    #endregion

    #region Public Properties
    #endregion Public Properties

    #region Xml Serialization

    /// <summary>
    /// Returns true only when the base consumed the element; false lets a subclass, which calls
    /// this first, go on to match its own element names.
    /// </summary>
    protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
    {

      if (base.ReadXmlElement(reader))
        return true;

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    #endregion

    #region Json Serialization

    #region Json Property Name Constants
    #endregion

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);


    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);


    }

    #endregion

    #region Binary Serialization

    /// <summary>
    /// Reads nothing extra, so a subclass's binary fields start right after the base fields, in the
    /// same order its Serialize writes them.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

    }

    /// <summary>
    /// Writes no CLSID here; subclasses write their own before calling in with false.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, Boolean writeCLSID = true)
    {
      base.Serialize(writer, false);


    }

    #endregion

  }
}
