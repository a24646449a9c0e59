/*
 * Holds the settings of an animation's resting state and moves them through XML, JSON and a binary
 * stream: a start delay in seconds defaulting to 3, an enabled flag defaulting to true, and a
 * camera viewpoint. Each reader and writer first hands off to the base CIMObject, then handles the
 * three values in the same fixed order. Property setters raise change notifications named after
 * the XML element. Every deserializer writes the backing fields directly, so loading raises no
 * notifications. The class is abstract, so only derived types are created.
 */
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
namespace ArcGIS.Core.Internal.CIM
{
/// <summary>
/// Defines an animation's resting state</summary>
[CIMDataContract]
public abstract class CIMPresentationMapRestingState : CIMObject
{
#region xml/json property strings
private const string _xml_element_StartDelay = "StartDelay";
private const string _xml_element_Enabled = "Enabled";
private const string _xml_element_Viewpoint = "Viewpoint";
private const string _json_property_startDelay = "startDelay";
private const string _json_property_enabled = "enabled";
private const string _json_property_viewpoint = "viewpoint";
#endregion

#region fields
/// <summary>
/// These initial values are the same 3 and true that the JSON writer passes below, so changing one
/// without the other makes them disagree.
/// </summary>
private double _startDelay = 3;
private bool _enabled = true;
private CIMViewCamera _viewpoint;
#endregion
/// <summary>
/// The start delay (the number of seconds after which the animation begins)</summary>
[DataMember()]
public double StartDelay
{
get { return this._startDelay; }
set { this._startDelay = value; RaisePropertyChanged(_xml_element_StartDelay); }
}
/// <summary>
/// Indicates whether the resting state should be used</summary>
[DataMember(), DefaultValue(true)]
public bool Enabled
{
get { return this._enabled; }
set { this._enabled = value; RaisePropertyChanged(_xml_element_Enabled); }
}
/// <summary>
/// The viewpoint used as the resting state</summary>
[DataMember()]
public CIMViewCamera Viewpoint
{
get { return this._viewpoint; }
set { this._viewpoint = value; RaisePropertyChanged(_xml_element_Viewpoint); }
}

protected override bool ReadXmlElement(XmlReader reader)
{
if (base.ReadXmlElement(reader))
  return true;
// Base elements are tried first, and names are compared exactly against the element constants.
if (reader.Name == _xml_element_StartDelay)
{
  this._startDelay = reader.ReadBasicElement<double>();
  return true;
}
if (reader.Name == _xml_element_Enabled)
{
  this._enabled = reader.ReadBasicElement<bool>();
  return true;
}
if (reader.Name == _xml_element_Viewpoint)
{
  this._viewpoint = reader.ReadCIMElement<CIMViewCamera>();
  return true;
}
// Returning false tells the caller that neither this class nor its base recognised the element.
return false;
}
protected override void WriteXmlElements(XmlWriter writer)
{
base.WriteXmlElements(writer);
writer.WriteElement<double>(_xml_element_StartDelay, this._startDelay);
writer.WriteElement<bool>(_xml_element_Enabled, this._enabled);
writer.WriteElement<CIMViewCamera>(_xml_element_Viewpoint, this._viewpoint);
}
internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
{
base.Serialize(jObject, settings);
// The third argument repeats the field's initial value: 3 here and true on the next line.
jObject.AddValueProperty(_json_property_startDelay, _startDelay, 3);
jObject.AddValueProperty(_json_property_enabled, _enabled, true);
jObject.AddCIMObjectProperty(_json_property_viewpoint, _viewpoint, settings);
}
internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
{
base.Deserialize(jObject, settings);
jObject.TrySetSimpleMember(_json_property_startDelay, ref _startDelay);
jObject.TrySetSimpleMember(_json_property_enabled, ref _enabled);
jObject.TrySetCIMObjectMember(_json_property_viewpoint, ref _viewpoint, settings);
}
#region Serialization
/// <summary>
/// Reads must follow the exact order of Serialize below: base data, then the double, the bool and
/// the camera. Any reordering shifts every later value.
/// </summary>
internal override void Deserialize(BinaryReader reader)
{
base.Deserialize(reader);
this._startDelay = reader.ReadDouble();
this._enabled = BinaryUtil.ReadVariantBool(reader, true);
// The "as" cast yields null if the stored object is not a CIMViewCamera.
this._viewpoint = BinaryUtil.ReadCIMObject(reader) as CIMViewCamera;
}

internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
{
// The writeCLSID argument is ignored and false is passed on, so no CLSID is written at this level.
base.Serialize(writer, false);
writer.Write(this._startDelay);
BinaryUtil.WriteVariantBool(this._enabled, writer);
BinaryUtil.WriteCIMObject(this._viewpoint, writer);
}
#endregion
}
}
