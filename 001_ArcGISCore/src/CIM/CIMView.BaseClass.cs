using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a 3D view of a scene. Each scene automatically has three CIMView objects assigned to it: one for the local scene, one for the globe, and one for the local label view.	/// You can manipulate the perspective of a scene view, and view change notifications are surfaced to applications.
  /// </summary>
  public abstract class CIMView : CIMObject
  {
		#region XML
		/// <summary>
		/// Each property setter raises its change notification with the XML element name, so
		/// renaming one of these constants also changes the name that listeners receive.
		/// </summary>
		private const string _xml_element_ViewableObjectPath = "ViewableObjectPath";
		private const string _xml_element_ViewType = "ViewType";
		private const string _xml_element_InstanceID = "InstanceID";
		private const string _xml_element_ViewXML = "ViewXML";
		#endregion XML

		#region JSON
		/// <summary>
		/// The JSON names are camel-cased and kept apart from the XML element names, so one format
		/// can be renamed without touching the other.
		/// </summary>
		private const string _json_property_viewableObjectPath = "viewableObjectPath";
		private const string _json_property_viewType = "viewType";
		private const string _json_property_instanceID = "instanceID";
		private const string _json_property_viewXML = "viewXML";
		#endregion JSON

		private string _viewableObjectPath;
    private string _viewType;
    private int _instanceID;
    private string _viewXML;

    /// <summary>
    /// Get and set the ViewableObject path.
    /// </summary>
    /// <remarks>This is a resource index.</remarks>
		public string ViewableObjectPath
    {
      get { return _viewableObjectPath;}
      set
			{
        // A change notification is raised on every assignment, even when the new path equals the
        // old one.
        _viewableObjectPath = value; RaisePropertyChanged(_xml_element_ViewableObjectPath);
			}
    }

    /// <summary>
    /// Get the view type; CIMSceneView is the only valid value, 'CIMSceneView'.
    /// </summary>
    public string ViewType
    {
      get { return _viewType;}
      set { _viewType = value; RaisePropertyChanged(_xml_element_ViewType); }
    }

    /// <summary>
    /// Get or set the instance ID.
    /// </summary>
    /// <remarks>
    /// Every scene has three CIMView objects assigned to it but each CIMView can be modified and saved. To determine which CIMSceneView
    /// or CIMGlobeView belongs to the scene we need to use the InstanceID. The InstanceID will be 2 for the globe view and 3 for the
    /// local scene view and 4 for the label view. This will remain true even if the document is saved as a new document. This is only valid
    /// for 3D scenes and no other 3D viewable type.
    /// </remarks>
    public int InstanceID
    {
      get { return _instanceID; }
      set { _instanceID = value; RaisePropertyChanged(_xml_element_InstanceID); }

    }

    /// <summary>
    /// Get or set the XML (or other text) that a view keeps to restore itself.
    /// </summary>
    /// <remarks>It is kept in the XML and JSON forms only: the binary layout stays path, type, instance ID.</remarks>
    public string ViewXML
    {
      get { return _viewXML; }
      set { _viewXML = value; RaisePropertyChanged(_xml_element_ViewXML); }
    }

    #region XML Serialization 
    /// <summary>
    /// Read an XML element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns><c>true</c> if the XML element was read; otherwise <c>false</c>.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class reads its own elements first, and only elements it declines reach the
      // checks below.
      if (base.ReadXmlElement(reader))
        return true;
      else
      {
        if (reader.Name == _xml_element_ViewableObjectPath)
        {
          // Fields are assigned directly here and not through the properties, so reading XML
          // raises no change notifications.
          _viewableObjectPath = reader.ReadBasicElement<string>();
          return true;
        }
        if (reader.Name == _xml_element_ViewType)
        {
          _viewType = reader.ReadBasicElement<string>();
          return true;
        }
        if (reader.Name == _xml_element_InstanceID)
        {
          _instanceID = reader.ReadBasicElement<int>();
          return true;
        }
        if (reader.Name == _xml_element_ViewXML)
        {
          _viewXML = reader.ReadBasicElement<string>();
          return true;
        }
        // Returning false leaves the element unhandled, so the caller decides what happens to
        // names this class does not know.
        return false;
      }
    }

    /// <summary>
    /// Write the XML elements
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // The write order of these elements should match the read side and the binary layout, which
      // both follow the same field order.
      writer.WriteElement(_xml_element_ViewableObjectPath, _viewableObjectPath, false);
      writer.WriteElement(_xml_element_ViewType, _viewType, false);
      writer.WriteElement(_xml_element_InstanceID, _instanceID, false);
      writer.WriteElement(_xml_element_ViewXML, _viewXML, false);
    }
    #endregion XML Serialization

    #region JSON Serialization
    /// <summary>
    /// Serializes the JSON.
    /// </summary>
    /// <param name="jObject">The j object.</param>
    /// <param name="settings">The settings.</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_viewableObjectPath, _viewableObjectPath, true);
      jObject.AddValueProperty(_json_property_viewType, _viewType, true);
      // The 0 passed here is the default for the instance ID, so the settings can decide whether a
      // zero value is written at all.
      jObject.AddValueProperty(_json_property_instanceID, _instanceID, 0, settings);
      jObject.AddValueProperty(_json_property_viewXML, _viewXML, true);
    }

    /// <summary>
    /// Deserialize the JSON.
    /// </summary>
    /// <param name="jObject">The j object.</param>
    /// <param name="settings">The deserialize settings.</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // TrySetSimpleMember takes the field by ref, so a missing property can leave the current
      // value in place and raises no notification.
      jObject.TrySetSimpleMember(_json_property_viewableObjectPath, ref _viewableObjectPath);
      jObject.TrySetSimpleMember(_json_property_viewType, ref _viewType);
      jObject.TrySetSimpleMember(_json_property_instanceID, ref _instanceID);
      jObject.TrySetSimpleMember(_json_property_viewXML, ref _viewXML);
    }
    #endregion JSON Serialization

    #region Binary Serialization
    /// <summary>
    /// Deserializes the specified <see cref="BinaryReader"/>.
    /// </summary>
    /// <param name="reader">The <see cref="BinaryReader"/>.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The binary format has no names, so fields must be read in exactly the order Serialize
      // writes them: path, type, then a 32-bit instance ID.
      _viewableObjectPath = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _viewType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _instanceID = reader.ReadInt32();
    }

    /// <summary>
    /// Serializes to the specified <see cref="BinaryWriter"/>.
    /// </summary>
    /// <param name="writer">The <see cref="BinaryWriter"/>.</param>
    /// <param name="writeCLSID">If <c>true</c>, write the CLSID to the <see cref="BinaryWriter"/>.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // CIMView is abstract and writes no CLSID of its own; false stops the base from writing one
      // in the middle of the derived object's data.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_viewableObjectPath, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_viewType, writer, BinaryUtil.StringSizeType.CharacterCount);
      // This writes exactly four bytes, which matches the ReadInt32 call on the read side.
      writer.Write(_instanceID);
    }
    #endregion Binary Serialization
  }
}
