/*
 * Stores a project's views, module settings, project items, database, server and folder
 * connections, default locations, metadata, read-only and update flags, thumbnail options and
 * display unit settings. Each property setter stores its value in a backing field and raises a
 * change notification named by the matching XML element constant. The class persists these fields
 * in three formats (XML, JSON and a binary stream), and in each one the base class goes first. In
 * the XML and JSON readers a field is found by its name, so order does not matter there. The
 * binary reader has no names and must consume fields in exactly the order the binary writer emits
 * them.
 */
using System;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using JsonUtils = ArcGIS.Shared.Internal.CIM.JsonUtils;
using BinaryUtil = ArcGIS.Core.Internal.CIM.BinaryUtil;
using System.IO;
using System.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a CIMGISProject holding information about views, saved Workspace connections, and other project information.
  /// </summary>
  /// <remarks>
  /// <para>
  /// CIMGISProject is a <see cref="ArcGIS.Core.CIM.CIMObject"/> holding information about views, saved Workspace connections, 
  /// and other project information.
  /// </para>
  /// </remarks>
  /// <seealso cref="ArcGIS.Core.CIM.CIMObject"/>
  public class CIMGISProject : CIMObject
  {
    /// <summary>
    /// Backing fields for the public properties. The XML, JSON and binary readers assign these
    /// fields directly instead of going through the setters, so loading a project raises no
    /// property-changed notifications.
    /// </summary>
    private CIMView[] _views;
    private CIMModuleSettings[] _moduleSettings;
    private CIMProjectItem[] _projectItems;
    private CIMWorkspaceConnection[] _databaseConnections;
    private CIMServerConnection[] _serverConnections;
    private CIMFolderConnection[] _folderConnections;
    /// <summary>
    /// Held as a plain string; XML reading takes it as a basic string element, so any layout markup
    /// it holds is kept as text, not parsed into objects.
    /// </summary>
    private string _viewLayoutXML;
    private string _defaultGeoDatabase;
    private string _defaultToolbox;
    private string _defaultSpatialReference;
    private string _defaultFolder;
    private string _projectMetadata;
    private string _sourceURI;
    /// <summary>
    /// The only field typed TimeInstant. XML reads it as an external element, while JSON and binary
    /// handle it as a CIM object, like the thumbnail and display unit settings.
    /// </summary>
    private TimeInstant _sourceModifiedTime;
    /// <summary>
    /// Both flags default to false until a reader or setter assigns them, and both are written as
    /// booleans in every format.
    /// </summary>
    private bool _readOnly;
    private bool _forceUpdate;
    /// <summary>
    /// Single nested CIM objects, unlike the array fields above; a null here is passed unchanged to
    /// the writer helpers.
    /// </summary>
    private CIMProjectThumbnailOptions _thumbnailOptions;
    private CIMDisplayUnitSettings _displayUnitSettings;

		#region Public Properties

    /// <summary>
    /// An array of views.
    /// </summary>
    public CIMView[] Views
    {
      get => _views;
      set
      {
        // The caller's array reference is stored as is. Changing an element of that array later
        // alters this project without raising any notification; only assigning a new array through
        // the setter notifies.
        _views = value;
        // The XML element constant doubles as the notification name. Because it equals the
        // property name ("Views"), listeners see the real property name.
        RaisePropertyChanged(_xml_element_Views);
      }
    }

    /// <summary>
    /// An array of tool settings.
    /// </summary>
    public CIMModuleSettings[] ModuleSettings
    {
      get => _moduleSettings;
      set
      {
        _moduleSettings = value;
        RaisePropertyChanged(_xml_element_ModuleSettings);
      }
    }

    /// <summary>
    /// An array of project items.
    /// </summary>
    public CIMProjectItem[] ProjectItems
    {
      get => _projectItems;
      set
      {
        _projectItems = value;
        RaisePropertyChanged(_xml_element_ProjectItems);
      }
    }

    /// <summary>
    /// An array of database connections. Project connections are saved when a combination of workspace type and connection properties are unique.
    /// </summary>
    public CIMWorkspaceConnection[] DatabaseConnections
    {
      get => _databaseConnections;
      set
      {
        _databaseConnections = value;
        RaisePropertyChanged(_xml_element_DatabaseConnections);
      }
    }

    /// <summary>
    /// An array of server connections. Project connections are saved when a combination of workspace type and connection properties are unique.
    /// Without ServerConnections access to UNC folders from a relative pathnames in the project could result in a non authenticated broken linkage 
    /// </summary>
    public CIMServerConnection[] ServerConnections
    {
      get => _serverConnections;
      set
      {
        _serverConnections = value;
        RaisePropertyChanged(_xml_element_ServerConnections);
      }
    }

    /// <summary>
    /// An array of project folder connections. Project connections are saved when a combination of folder type and connection properties are unique.
    /// Without FolderConnections access to UNC folders from a relative pathnames in the project could result in a non authenticated broken linkage 
    /// </summary>
    public CIMFolderConnection[] FolderConnections
    {
      get => _folderConnections;
      set
      {
        _folderConnections = value;
        RaisePropertyChanged(_xml_element_FolderConnections);
      }
    }

    /// <summary>
    /// Gets or sets the viewLayoutXML. The property type is XmlView and is serialized as XML.
    /// </summary>
    public string ViewLayoutXML
    {
      get => _viewLayoutXML;
      set
      {
        // The setter does not check that the string is well-formed XML; whatever is assigned is
        // written out again verbatim as string content.
        _viewLayoutXML = value;
        RaisePropertyChanged(_xml_element_ViewLayoutXML);
      }
    }

    /// <summary>
    /// Reference to a data source or server connection where this project data is usually stored.
    /// </summary>
    public string DefaultGeoDatabase
    {
      get => _defaultGeoDatabase;
      set
      {
        _defaultGeoDatabase = value;
        RaisePropertyChanged(_xml_element_DefaultGeoDatabase);
      }
    }

    /// <summary>
    /// Reference to a default custom toolbox.
    /// </summary>
    public string DefaultToolbox
    {
      get => _defaultToolbox;
      set
      {
        _defaultToolbox = value;
        RaisePropertyChanged(_xml_element_DefaultToolbox);
      }
    }

    /// <summary>
    /// Reference to a map coordinate system containing the initial settings for grid and the default drawing coordinate system for the map.
    /// </summary>
    public string DefaultSpatialReference
    {
      get => _defaultSpatialReference;
      set
      {
        _defaultSpatialReference = value;
        RaisePropertyChanged(_xml_element_DefaultSpatialReference);
      }
    }

    /// <summary>
    /// Reference to the default folder of the project.
    /// </summary>
    public string DefaultFolder
    {
      get => _defaultFolder;
      set
      {
        _defaultFolder = value;
        RaisePropertyChanged(_xml_element_DefaultFolder);
      }
    }

    /// <summary>
    /// Reference to a project metadata
    /// </summary>
    public string ProjectMetadata
    {
      get => _projectMetadata;
      set
      {
        _projectMetadata = value;
        RaisePropertyChanged(_xml_element_ProjectMetadata);
      }
    }

    /// <summary>
    /// Gets or sets the Uri of the document containing trusted metadata for the project. This property is optional.
    /// .aprx only.
    /// </summary>
    public string SourceURI
    {
      get => _sourceURI;
      set
      {
        _sourceURI = value;
        RaisePropertyChanged(_xml_element_SourceURI);
      }
    }

    /// <summary>
    /// Gets or sets the object that records the last modified time for the trusted metadata for the project. This property is optional.
    /// .aprx only.
    /// </summary>
    public TimeInstant SourceModifiedTime
    {
      get => _sourceModifiedTime;
      set
      {
        // A null value is accepted and is handed as null to each serializer.
        _sourceModifiedTime = value;
        RaisePropertyChanged(_xml_element_SourceModifiedTime);
      }
    }

    /// <summary>
    /// Gets or sets the flag notifying if the project is meant to be read-only.
    /// .aprx only.
    /// </summary>
    public bool ReadOnly
    {
      get => _readOnly;
      set
      {
        // Changing this flag only records it and notifies listeners; nothing in this class blocks
        // edits to other properties when it is true.
        _readOnly = value;
        RaisePropertyChanged(_xml_element_ReadOnly);
      }
    }

    /// <summary>
    /// Gets or sets the flag notifying if the project needs to be updated for use with ArcGIS Pro.
    /// .aprx only.
    /// </summary>
    public bool ForceUpdate
    {
      get => _forceUpdate;
      set
      {
        _forceUpdate = value;
        RaisePropertyChanged(_xml_element_ForceUpdate);
      }
    }

    /// <summary>
    /// Thumbnail options.
    /// </summary>
    public CIMProjectThumbnailOptions ThumbnailOptions
    {
      get => _thumbnailOptions;
      set
      {
        _thumbnailOptions = value;
        RaisePropertyChanged(_xml_element_ThumbnailOptions);
      }
    }

    /// <summary>
    /// Has no doc comment, but it follows the same store-and-notify pattern. It is the last field
    /// written and read in every serialization format.
    /// </summary>
    public CIMDisplayUnitSettings DisplayUnitSettings
    {
      get => _displayUnitSettings;
      set
      {
        _displayUnitSettings = value;
        RaisePropertyChanged(_xml_element_DisplayUnitSettings);
      }
    }

		#endregion

		#region XML Serialization

    /// <summary>
    /// These names serve both as XML element names and as property-changed names. Renaming one
    /// changes the persisted XML format and the notification seen by listeners at the same time.
    /// </summary>
    private const string _xml_element_Views = "Views";
    private const string _xml_element_ModuleSettings = "ModuleSettings";
    private const string _xml_element_ProjectItems = "ProjectItems";
    private const string _xml_element_DatabaseConnections = "DatabaseConnections";
    private const string _xml_element_ServerConnections = "ServerConnections";
    private const string _xml_element_FolderConnections = "FolderConnections";
    private const string _xml_element_ViewLayoutXML = "ViewLayoutXML";
    private const string _xml_element_DefaultGeoDatabase = "DefaultGeoDatabase";
    private const string _xml_element_DefaultToolbox = "DefaultToolbox";
    private const string _xml_element_DefaultSpatialReference = "DefaultSpatialReference";
    private const string _xml_element_DefaultFolder = "DefaultFolder";
    private const string _xml_element_ProjectMetadata = "ProjectMetadata";
    private const string _xml_element_SourceURI = "SourceURI";
    private const string _xml_element_SourceModifiedTime = "SourceModifiedTime";
    private const string _xml_element_ReadOnly = "ReadOnly";
    private const string _xml_element_ForceUpdate = "ForceUpdate";
    private const string _xml_element_ThumbnailOptions = "ThumbnailOptions";
    private const string _xml_element_DisplayUnitSettings = "DisplayUnitSettings";

    /// <summary>
    /// Called once per child element the reader is positioned on. It returns true when this class
    /// or its base consumed the element, and false for unknown names so the caller can deal with
    /// them.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // handled by the base class? then done.
      if (base.ReadXmlElement(reader))
        return true;

      // The name checks run in sequence, and each match reads one element and returns. For
      // example, a ReadOnly element with content true passes every earlier check, matches at the
      // ReadOnly test and sets _readOnly to true.
      if (reader.Name == _xml_element_Views)
      {
        // Array elements are read into a new array that replaces the field entirely; nothing is
        // merged with any previous contents.
        _views = reader.ReadCIMArrayElement<CIMView>();
        return true;
      }
      if (reader.Name == _xml_element_ModuleSettings)
      {
        _moduleSettings = reader.ReadCIMArrayElement<CIMModuleSettings>();
        return true;
      }
      if (reader.Name == _xml_element_ProjectItems)
      {
        _projectItems = reader.ReadCIMArrayElement<CIMProjectItem>();
        return true;
      }
      if (reader.Name == _xml_element_DatabaseConnections)
      {
        _databaseConnections = reader.ReadCIMArrayElement<CIMWorkspaceConnection>();
        return true;
      }
      if (reader.Name == _xml_element_ServerConnections)
      {
        _serverConnections = reader.ReadCIMArrayElement<CIMServerConnection>();
        return true;
      }
      if (reader.Name == _xml_element_FolderConnections)
      {
        _folderConnections = reader.ReadCIMArrayElement<CIMFolderConnection>();
        return true;
      }
      if (reader.Name == _xml_element_ViewLayoutXML)
      {
        // Read as a basic string, matching WriteElement<String> in the writer, so the layout
        // round-trips as text.
        _viewLayoutXML = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultGeoDatabase)
      {
        _defaultGeoDatabase = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultToolbox)
      {
        _defaultToolbox = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultSpatialReference)
      {
        _defaultSpatialReference = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_DefaultFolder)
      {
        _defaultFolder = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_ProjectMetadata)
      {
        _projectMetadata = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_SourceURI)
      {
        _sourceURI = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_SourceModifiedTime)
      {
        // Uses the external-element reader rather than ReadCIMElement, mirroring how TimeInstant
        // is handled separately in the other formats.
        _sourceModifiedTime = reader.ReadExternalElement<TimeInstant>();
        return true;
      }
      if (reader.Name == _xml_element_ReadOnly)
      {
        _readOnly = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_ForceUpdate)
      {
        _forceUpdate = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_ThumbnailOptions)
      {
        // Nested CIM objects are read through ReadCIMElement, which builds the object from the
        // element's own content.
        _thumbnailOptions = reader.ReadCIMElement<CIMProjectThumbnailOptions>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayUnitSettings)
      {
        _displayUnitSettings = reader.ReadCIMElement<CIMDisplayUnitSettings>();
        return true;
      }
      // Reached only when no name matched, leaving the element unconsumed by this class.
      return false;
    }

    /// <summary>
    /// Writes the base class's elements first, then this class's in declaration order. Reading
    /// matches by name, so this order matters for the output document, not for reading it back.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Arrays are written as array elements. How a null array is represented is decided inside
      // the writer helper.
      writer.WriteArrayElement<CIMView>(_xml_element_Views, _views);
      writer.WriteArrayElement<CIMModuleSettings>(_xml_element_ModuleSettings, _moduleSettings);
      writer.WriteArrayElement<CIMProjectItem>(_xml_element_ProjectItems, _projectItems);
      writer.WriteArrayElement<CIMWorkspaceConnection>(_xml_element_DatabaseConnections, _databaseConnections);
      writer.WriteArrayElement<CIMServerConnection>(_xml_element_ServerConnections, _serverConnections);
      writer.WriteArrayElement<CIMFolderConnection>(_xml_element_FolderConnections, _folderConnections);
      writer.WriteElement<String>(_xml_element_ViewLayoutXML, _viewLayoutXML);
      writer.WriteElement<String>(_xml_element_DefaultGeoDatabase, _defaultGeoDatabase);
      writer.WriteElement<String>(_xml_element_DefaultToolbox, _defaultToolbox);
      writer.WriteElement<String>(_xml_element_DefaultSpatialReference, _defaultSpatialReference);
      writer.WriteElement<String>(_xml_element_DefaultFolder, _defaultFolder);
      writer.WriteElement<String>(_xml_element_ProjectMetadata, _projectMetadata);
      writer.WriteElement<String>(_xml_element_SourceURI, _sourceURI);
      writer.WriteElement<TimeInstant>(_xml_element_SourceModifiedTime, _sourceModifiedTime);
      writer.WriteElement<Boolean>(_xml_element_ReadOnly, _readOnly);
      writer.WriteElement<Boolean>(_xml_element_ForceUpdate, _forceUpdate);
      writer.WriteElement<CIMProjectThumbnailOptions>(_xml_element_ThumbnailOptions, _thumbnailOptions);
      writer.WriteElement<CIMDisplayUnitSettings>(_xml_element_DisplayUnitSettings, _displayUnitSettings);
    }

		#endregion

		#region JSON Serialization

    /// <summary>
    /// JSON member names are camel-cased and are separate from the XML constants, so renaming a
    /// property means updating both sets independently.
    /// </summary>
    private const string _json_property_views = "views";
    private const string _json_property_moduleSettings = "moduleSettings";
    private const string _json_property_projectItems = "projectItems";
    private const string _json_property_databaseConnections = "databaseConnections";
    private const string _json_property_serverConnections = "serverConnections";
    private const string _json_property_folderConnections = "folderConnections";
    private const string _json_property_viewLayoutXML = "viewLayoutXML";
    private const string _json_property_defaultGeoDatabase = "defaultGeoDatabase";
    private const string _json_property_defaultToolbox = "defaultToolbox";
    private const string _json_property_defaultSpatialReference = "defaultSpatialReference";
    private const string _json_property_defaultFolder = "defaultFolder";
    private const string _json_property_projectMetadata = "projectMetadata";
    private const string _json_property_sourceURI = "sourceURI";
    private const string _json_property_sourceModifiedTime = "sourceModifiedTime";
    private const string _json_property_readOnly = "readOnly";
    private const string _json_property_forceUpdate = "forceUpdate";
    private const string _json_property_thumbnailOptions = "thumbnailOptions";
    private const string _json_property_displayUnitSettings = "displayUnitSettings";

    /// <summary>
    /// Fills the JObject with the base class's members first, then this class's. Array, string,
    /// boolean and nested-object fields each go through their own helper.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Serialize properties
      jObject.AddCIMObjectArrayProperty(_json_property_views, _views, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_moduleSettings, _moduleSettings, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_projectItems, _projectItems, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_databaseConnections, _databaseConnections, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_serverConnections, _serverConnections, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_folderConnections, _folderConnections, settings);

      // String members go through the value overload with a true flag and no settings, while the
      // boolean members below use a false flag and do pass settings.
      jObject.AddValueProperty(_json_property_viewLayoutXML, _viewLayoutXML, true);
      jObject.AddValueProperty(_json_property_defaultGeoDatabase, _defaultGeoDatabase, true);
      jObject.AddValueProperty(_json_property_defaultToolbox, _defaultToolbox, true);
      jObject.AddValueProperty(_json_property_defaultSpatialReference, _defaultSpatialReference, true);
      jObject.AddValueProperty(_json_property_defaultFolder, _defaultFolder, true);
      jObject.AddValueProperty(_json_property_projectMetadata, _projectMetadata, true);
      jObject.AddValueProperty(_json_property_sourceURI, _sourceURI, true);
      // The timestamp is serialized as a nested CIM object, as in the binary writer, not as a
      // plain value.
      jObject.AddCIMObjectProperty(_json_property_sourceModifiedTime, _sourceModifiedTime, settings);

      // The boolean flags use the overload that takes settings along with the false flag, unlike
      // the string members above.
      jObject.AddValueProperty(_json_property_readOnly, _readOnly, false, settings);

      jObject.AddValueProperty(_json_property_forceUpdate, _forceUpdate, false, settings);

      jObject.AddCIMObjectProperty(_json_property_thumbnailOptions, _thumbnailOptions, settings);
      jObject.AddCIMObjectProperty(_json_property_displayUnitSettings, _displayUnitSettings, settings);
    }

    /// <summary>
    /// Restores the base class's members and then each field by JSON name through a ref parameter,
    /// so the order of members in the input does not matter. As in XML loading, the fields change
    /// without notifications.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Array members are rebuilt as CIM objects of the given element type, using the same
      // deserialization settings.
      JsonUtils.TrySetCIMObjectArrayMember<CIMView>(jObject, _json_property_views, ref _views, settings);
      JsonUtils.TrySetCIMObjectArrayMember<CIMModuleSettings>(jObject, _json_property_moduleSettings, ref _moduleSettings, settings);
      JsonUtils.TrySetCIMObjectArrayMember<CIMProjectItem>(jObject, _json_property_projectItems, ref _projectItems, settings);
      JsonUtils.TrySetCIMObjectArrayMember<CIMWorkspaceConnection>(jObject, _json_property_databaseConnections, ref _databaseConnections, settings);
      JsonUtils.TrySetCIMObjectArrayMember<CIMServerConnection>(jObject, _json_property_serverConnections, ref _serverConnections, settings);
      JsonUtils.TrySetCIMObjectArrayMember<CIMFolderConnection>(jObject, _json_property_folderConnections, ref _folderConnections, settings);
      // Strings and booleans use the simple-member helper with no settings, matching the plain
      // values written by Serialize.
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_viewLayoutXML, ref _viewLayoutXML);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_defaultGeoDatabase, ref _defaultGeoDatabase);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_defaultToolbox, ref _defaultToolbox);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_defaultSpatialReference, ref _defaultSpatialReference);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_defaultFolder, ref _defaultFolder);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_projectMetadata, ref _projectMetadata);
      JsonUtils.TrySetSimpleMember<String>(jObject, _json_property_sourceURI, ref _sourceURI);
      JsonUtils.TrySetCIMObjectMember<TimeInstant>(jObject, _json_property_sourceModifiedTime, ref _sourceModifiedTime, settings);
      JsonUtils.TrySetSimpleMember<Boolean>(jObject, _json_property_readOnly, ref _readOnly);
      JsonUtils.TrySetSimpleMember<Boolean>(jObject, _json_property_forceUpdate, ref _forceUpdate);
      JsonUtils.TrySetCIMObjectMember<CIMProjectThumbnailOptions>(jObject, _json_property_thumbnailOptions, ref _thumbnailOptions, settings);
      JsonUtils.TrySetCIMObjectMember<CIMDisplayUnitSettings>(jObject, _json_property_displayUnitSettings, ref _displayUnitSettings, settings);
    }

    /// <summary>
    /// Static entry point that parses a JSON string into a new project; the settings default to
    /// null when not given.
    /// </summary>
    public static CIMGISProject FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGISProject>(json, settings);
    }

		#endregion

		#region Virtual Methods

    /// <summary>
    /// Serializes the properties and values of a <see cref="ArcGIS.Core.CIM.CIMGISProject"/> to a JSON formatted string.
    /// </summary>
    /// <param name="settings">Serialization settings.</param>
    /// <returns>A JSON formatted string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Delegates to the shared JSON helper, which drives the internal Serialize override above to
      // build the output.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep clone of this object.
    /// </summary>
    /// <returns>A deep clone.</returns>    
    public CIMGISProject Clone()
    {
      // The copy is produced by a generic clone helper typed to this class, and its result is
      // returned as a CIMGISProject without a cast.
      return ProJsonUtils.Clone<CIMGISProject>(this);
    }

		#endregion

		#region Binary Serialization

    /// <summary>
    /// Fixed identifier written ahead of this type's binary data so a reader can tell which type
    /// follows. Changing it makes previously written binary data unidentifiable as this type.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("A3B7BBAA-E78F-4971-95ED-E88AC71340C2");

    /// <summary>
    /// Reads the base class's data first, then each field in exactly the order Serialize writes
    /// them. There are no names in the binary stream, so if a field is added to or moved in one
    /// method and not mirrored in the other, every later field reads the wrong bytes.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The six arrays come first, in the same sequence as the writer, each read into its field by
      // reference.
      BinaryUtil.ReadCIMObjectArray(ref _views, reader);
      BinaryUtil.ReadCIMObjectArray(ref _moduleSettings, reader);
      BinaryUtil.ReadCIMObjectArray(ref _projectItems, reader);
      BinaryUtil.ReadCIMObjectArray(ref _databaseConnections, reader);
      BinaryUtil.ReadCIMObjectArray(ref _serverConnections, reader);
      BinaryUtil.ReadCIMObjectArray(ref _folderConnections, reader);
      // Strings are read with a character-count length prefix, the same size type the writer uses;
      // using a different size type would misread the lengths.
      _viewLayoutXML = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultGeoDatabase = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultToolbox = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultSpatialReference = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _defaultFolder = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _projectMetadata = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sourceURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Read as a generic CIM object and then cast with as, so an object of another type leaves
      // the field null rather than throwing.
      _sourceModifiedTime = BinaryUtil.ReadCIMObject(reader) as TimeInstant;
      // Booleans use the variant encoding on both sides, so reader and writer must keep the same
      // helper pair.
      _readOnly = BinaryUtil.ReadVariantBool(reader);
      _forceUpdate = BinaryUtil.ReadVariantBool(reader);
      _thumbnailOptions = BinaryUtil.ReadCIMObject(reader) as CIMProjectThumbnailOptions;
      _displayUnitSettings = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnitSettings;
    }

    /// <summary>
    /// Writes this type's CLSID only when asked, then the base class's data with writeCLSID false,
    /// so only this type's identifier precedes the payload and the base class adds none.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Field order here is the binary format contract and must match Deserialize exactly: the
      // arrays, then the seven strings, the timestamp, the two flags and the two settings objects.
      BinaryUtil.WriteCIMObjectArray(_views, writer);
      BinaryUtil.WriteCIMObjectArray(_moduleSettings, writer);
      BinaryUtil.WriteCIMObjectArray(_projectItems, writer);
      BinaryUtil.WriteCIMObjectArray(_databaseConnections, writer);
      BinaryUtil.WriteCIMObjectArray(_serverConnections, writer);
      BinaryUtil.WriteCIMObjectArray(_folderConnections, writer);
      // Every string uses the character-count size type, matching the reads in Deserialize.
      BinaryUtil.WriteString(_viewLayoutXML, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultGeoDatabase, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultToolbox, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultSpatialReference, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_defaultFolder, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_projectMetadata, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_sourceURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Nested objects are written through WriteCIMObject, whose output the reader turns back into
      // objects with ReadCIMObject before casting.
      BinaryUtil.WriteCIMObject(_sourceModifiedTime, writer);
      BinaryUtil.WriteVariantBool(_readOnly, writer);
      BinaryUtil.WriteVariantBool(_forceUpdate, writer);
      BinaryUtil.WriteCIMObject(_thumbnailOptions, writer);
      BinaryUtil.WriteCIMObject(_displayUnitSettings, writer);
    }

		#endregion
  }
}
