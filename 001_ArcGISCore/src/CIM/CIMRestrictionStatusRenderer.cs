/*
 * Describes a network dataset renderer by a renderer target and two arrays of symbol classes, one
 * for restriction status and one for traversable-direction adorner points, and moves them through
 * XML, JSON and a binary stream. Each reader and writer hands off to the base renderer first, then
 * handles the target enum, followed by the restriction array and then the adorner array. Setters
 * raise property-changed notifications, while the readers write the backing fields directly and
 * raise none. The binary reader must consume values in the same order the writer emits them,
 * because only position ties a value to its field.
 */
namespace ArcGIS.Core.CIM
{
  public class CIMRestrictionStatusRenderer : CIMNetworkDatasetRenderer
  {
    #region fields
    //xml element names
    const string _xml_element_RendererTarget = "RendererTarget";
    const string _xml_element_RestrictionStatusSymbolClasses = "RestrictionStatusSymbolClasses";
    const string _xml_element_TraversableDirectionsAdornerPointSymbolClasses = "TraversableDirectionsAdornerPointSymbolClasses";

    //json object property names
    const string _json_property_rendererTarget = "rendererTarget";
    const string _json_property_restrictionStatusSymbolClasses = "restrictionStatusSymbolClasses";
    const string _json_property_traversableDirectionsAdornerPointSymbolClasses = "traversableDirectionsAdornerPointSymbolClasses";

    private NDSRendererTarget _rendererTarget;
    private CIMRestrictionStatusSymbolClass[] _restrictionStatusSymbolClasses;
    private CIMTraversableDirectionsAdornerPointSymbolClass[] _traversableDirectionsAdornerPointSymbolClasses;

    /// <summary>
    /// Type identifier written before the binary data when writeCLSID is true; since it is stored
    /// in output, changing it separates new data from old.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1816061415u, 35845, 18390, 183, 178, 173, 209, 23, 210, 132, 2);

    #endregion

    #region properties

        /// <summary>
    /// The renderer target.
    /// </summary>
    public NDSRendererTarget RendererTarget
    {
      get { return _rendererTarget; }
      set { _rendererTarget = value;
        RaisePropertyChanged(_xml_element_RendererTarget); }
    }

    /// <summary>
    /// The array of restriction status symbol classes.
    /// </summary>
    public CIMRestrictionStatusSymbolClass[] RestrictionStatusSymbolClasses
    {
      get { return _restrictionStatusSymbolClasses; }
      // The array reference is stored as given. Replacing an element inside the array raises
      // nothing; only assigning a new array does.
      set { _restrictionStatusSymbolClasses = value;
        RaisePropertyChanged(_xml_element_RestrictionStatusSymbolClasses); }
    }

    /// <summary>
    /// The array of symbol classes for traversable directions adorner point symbols.
    /// </summary>
    public CIMTraversableDirectionsAdornerPointSymbolClass[] TraversableDirectionsAdornerPointSymbolClasses
    {
      get { return _traversableDirectionsAdornerPointSymbolClasses; }
      set { _traversableDirectionsAdornerPointSymbolClasses = value;
        RaisePropertyChanged(_xml_element_TraversableDirectionsAdornerPointSymbolClasses); }
    }
#endregion

    #region methods

#pragma warning disable 1591

  /// <summary>
  /// Called once per child element. It returns true when the base or this class consumed it, and
  /// false for an unrecognised name so the caller decides what to do. Names are compared exactly
  /// with reader.Name.
  /// </summary>
  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
    if (base.ReadXmlElement(reader))
      return true;

    if(reader.Name == _xml_element_RendererTarget)
    { 
      _rendererTarget = XmlReaderExtensions.ReadBasicElement<NDSRendererTarget>(reader);
      return true;
    }
    if(reader.Name == _xml_element_RestrictionStatusSymbolClasses)
    { 
      // Reads the element as an array of the given symbol class type and replaces whatever array
      // the field held before.
      _restrictionStatusSymbolClasses = XmlReaderExtensions.ReadCIMArrayElement<CIMRestrictionStatusSymbolClass>(reader);
      return true;
    }
    if(reader.Name == _xml_element_TraversableDirectionsAdornerPointSymbolClasses)
    { 
      _traversableDirectionsAdornerPointSymbolClasses = XmlReaderExtensions.ReadCIMArrayElement<CIMTraversableDirectionsAdornerPointSymbolClass>(reader);
      return true;
    }
    return false;
  }
		
  /// <summary>
  /// Writes the base elements first, then the target and the two arrays in a fixed order.
  /// </summary>
  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
    base.WriteXmlElements(writer);
    XmlWriterExtensions.WriteElement<NDSRendererTarget>(writer, _xml_element_RendererTarget, _rendererTarget, false);
    // The arrays go through WriteArrayElement, the array counterpart of the WriteElement used for
    // the target.
    XmlWriterExtensions.WriteArrayElement<CIMRestrictionStatusSymbolClass>(writer, _xml_element_RestrictionStatusSymbolClasses, _restrictionStatusSymbolClasses, false);
    XmlWriterExtensions.WriteArrayElement<CIMTraversableDirectionsAdornerPointSymbolClass>(writer, _xml_element_TraversableDirectionsAdornerPointSymbolClasses, _traversableDirectionsAdornerPointSymbolClasses, false);
  }

internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
{
  base.Serialize(jObject, settings);
  // The target enum is stored as its ToString form: the member name for a defined value, digits
  // otherwise.
  jObject[_json_property_rendererTarget] = _rendererTarget.ToString();
  // Both arrays use the CIM object array helper and receive the settings, unlike the plain enum
  // value.
  ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_restrictionStatusSymbolClasses, _restrictionStatusSymbolClasses, settings);
  ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_traversableDirectionsAdornerPointSymbolClasses, _traversableDirectionsAdornerPointSymbolClasses, settings);
}

/// <summary>
/// Each helper gets the field by ref and assigns it in place; reading bypasses the setters, so no
/// change events fire.
/// </summary>
internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
{
  base.Deserialize(jObject, settings);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetEnumMember<NDSRendererTarget>(jObject, _json_property_rendererTarget, ref _rendererTarget);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMRestrictionStatusSymbolClass>(jObject, _json_property_restrictionStatusSymbolClasses, ref _restrictionStatusSymbolClasses, settings);
  ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMTraversableDirectionsAdornerPointSymbolClass>(jObject, _json_property_traversableDirectionsAdornerPointSymbolClasses, ref _traversableDirectionsAdornerPointSymbolClasses, settings);
}
/// <summary>Create an instance of this type from JSON.</summary>
    /// <param name="json">The JSON to deserialize.</param>
    /// <param name="settings">Specify how errors in CIM JSON deserialization should be handled.</param>
public static CIMRestrictionStatusRenderer FromJson(string json, JsonDeserializationSettings settings = null)
{
  return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMRestrictionStatusRenderer>(json, settings);
}
/// <summary>Serialize this instance to a JSON string.</summary>
    /// <param name="settings">Specify how errors in CIM serialization should be handled.</param>
public override string ToJson(JsonSerializationSettings settings = null)
{
  return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
}
/// <summary>
/// Returns a new instance from the shared clone helper, already typed as this renderer.
/// </summary>
public CIMRestrictionStatusRenderer Clone()
{
  return ProJsonUtils.Clone<CIMRestrictionStatusRenderer>(this);
}
/// <summary>
/// Reads in the same order Serialize writes. The CLSID is not read here, so the reader must already
/// be past it.
/// </summary>
internal override void Deserialize(System.IO.BinaryReader reader)
{
  base.Deserialize(reader);
  // The Int32 is cast to the enum without checking that it is a defined member.
  _rendererTarget = (NDSRendererTarget)reader.ReadInt32();
  // The array helper fills the field through ref, and the layout it reads has to mirror what
  // WriteCIMObjectArray writes.
  ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMRestrictionStatusSymbolClass>(ref _restrictionStatusSymbolClasses, reader);
  ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMTraversableDirectionsAdornerPointSymbolClass>(ref _traversableDirectionsAdornerPointSymbolClasses, reader);
}
internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
{
  // Only the outermost call emits the GUID; base.Serialize receives false so the base part writes
  // no second one.
  if (writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
  base.Serialize(writer, false);
  writer.Write(System.Convert.ToInt32(_rendererTarget));
  ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_restrictionStatusSymbolClasses, writer);
  // This is the last field written, so a new field needs its read added at the same position at
  // the end of Deserialize.
  ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_traversableDirectionsAdornerPointSymbolClasses, writer);
}
#pragma warning restore
    #endregion
}
}
