using ArcGIS.Shared.Internal.CIM;
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.Internal.CIM;
#pragma warning disable CA1416

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Definition of the ViewDomeEA
  /// </summary>
  [CLSIDAttribute("B417084B-9F2D-4DAE-AC44-AC29DBF60D35")]
  public class CIMViewDomeEADefinition : CIMExploratoryAnalysisDefinition
  {
    internal static System.Guid CLSID { get; } = new Guid("B417084B-9F2D-4DAE-AC44-AC29DBF60D35");

    #region Constructors

    public CIMViewDomeEADefinition()
    //DO NOT CHANGE THE constructor ancestry
      : base()
    {
    }

    #endregion Constructors

    #region Xml Element Name Constants

    private const String _xml_element_Observer = "Observer";
    private const String _xml_element_MaximumDistance = "MaximumDistance";
    private const String _xml_element_MinimumDistance = "MinimumDistance";

    #endregion

    #region Private Members

    private ArcGIS.Core.Geometry.MapPoint _observer;

    private Double _maximumDistance = 200.0;
    private Double _minimumDistance = 3.0;

    #endregion

    #region Public Properties

    public ArcGIS.Core.Geometry.MapPoint Observer
    {
      get
      {
        return _observer;
      }
      set
      {
        _observer = value;
        RaisePropertyChanged(_xml_element_Observer);
      }
    }

    /// <summary>
    /// Maximum distance around click point (in meters).
    /// </summary>
    /// <value>The Double maximumDistance parameter</value>
    public Double MaximumDistance
    {
      get
      {
        return _maximumDistance;
      }
      set
      {
        _maximumDistance = value;
        RaisePropertyChanged(_xml_element_MaximumDistance);
      }
    }

    /// <summary>
    /// Minimum distance around click point (in meters).
    /// </summary>
    /// <value>The Double minimumDistance parameter</value>
    public Double MinimumDistance
    {
      get
      {
        return _minimumDistance;
      }
      set
      {
        _minimumDistance = value;
        RaisePropertyChanged(_xml_element_MinimumDistance);
      }
    }

    #endregion Public Properties

    #region Xml Serialization

    protected override Boolean ReadXmlElement(System.Xml.XmlReader reader)
    {

      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Observer)
      {
        _observer = reader.ReadGeometryElement<ArcGIS.Core.Geometry.MapPoint>();
        return true;
      }

      if (reader.Name == _xml_element_MaximumDistance)
      {
        _maximumDistance = reader.ReadBasicElement<Double>();
        return true;
      }

      if (reader.Name == _xml_element_MinimumDistance)
      {
        _minimumDistance = reader.ReadBasicElement<Double>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteGeometryElement(_xml_element_Observer, _observer);
      writer.WriteElement(_xml_element_MaximumDistance, _maximumDistance);
      writer.WriteElement(_xml_element_MinimumDistance, _minimumDistance);
    }

    #endregion

    #region Json Serialization

    #region Json Property Name Constants
    private const string _json_property_observer = "observer";
    private const string _json_property_maximumDistance = "maximumDistance";
    private const string _json_property_minimumDistance = "minimumDistance";
    #endregion

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddExternalObjectProperty(_json_property_observer, _observer, settings);
      jObject.AddValueProperty(_json_property_maximumDistance, _maximumDistance, 200.0, settings);
      jObject.AddValueProperty(_json_property_minimumDistance, _minimumDistance, 3.0, settings);

    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_observer, ref _observer);
      jObject.TrySetSimpleMember(_json_property_maximumDistance, ref _maximumDistance);
      jObject.TrySetSimpleMember(_json_property_minimumDistance, ref _minimumDistance);

    }

    /// <summary>
    /// Deserialize a <see cref="CIMViewDomeEADefinition"/> object from a JSON string
    /// </summary>
    /// <param name="json">The JSON to deserialize. Passing a null or empty string will return null</param>
    /// <param name="settings">Reserved for future use</param>
    /// <returns>A new <see cref="CIMViewDomeEADefinition"/> object or null</returns>
    /// <remarks>
    /// Please refer to the ArcGIS.Core.CoreObjectsBase.ToJson documentation for more information.
    /// </remarks>
    public static CIMViewDomeEADefinition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMViewDomeEADefinition>(json, settings);
    }

    /// <summary>
    /// Write the <see cref="CIMViewDomeEADefinition"/> object to JSON
    /// </summary>
    /// <param name="settings">Reserved for future use</param>
    /// <returns>A JSON string</returns>
    /// <remarks>
    /// Please refer to the ArcGIS.Core.CoreObjectsBase.ToJson documentation for more information.
    /// </remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Gets a deep copy of this CIMViewDomeEADefinition
    /// </summary>
    /// <returns>The cloned CIMViewDomeEADefinition</returns>
    public CIMViewDomeEADefinition Clone()
    {
      return ProJsonUtils.Clone(this) as CIMViewDomeEADefinition;
    }
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      BinaryUtil.ReadGeometry(ref _observer, reader);
      _maximumDistance = reader.ReadDouble();
      _minimumDistance = reader.ReadDouble();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, Boolean writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);


      BinaryUtil.WriteGeometry(_observer, writer);
      writer.Write(_maximumDistance);
      writer.Write(_minimumDistance);

    }
    #endregion

  }
}
