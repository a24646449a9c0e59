/*
 * Holds the display, filtering and rendering settings of a LAS point dataset layer and moves them
 * in and out of three formats: XML elements, JSON properties and a binary stream. Each setting
 * lives in a private field, and a public property wraps each field and raises a change
 * notification keyed by the field's XML element name. Every serializer first hands the stream or
 * object to the CIMBaseLayer implementation and only then handles this class's own fields, always
 * in one fixed order. The binary reader and writer carry no names, so they must list the fields in
 * exactly the same order. Cloning goes through a JSON helper rather than copying fields by hand.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class for LASpoint data set layer. 
  /// </summary>
  public class CIMLASDatasetLayer : CIMBaseLayer
  {
    #region Constants
    /// <summary>
    /// XML element names. Each one is also the key passed to RaisePropertyChanged by the matching
    /// setter, so renaming a constant changes both the XML tag that is written and read and the
    /// name that change listeners receive.
    /// </summary>
    private const string _xml_element_AnalysisToolsResolution = "AnalysisToolsResolution";
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_DisplayField = "DisplayField";
    private const string _xml_element_FileExtentSymbol = "FileExtentSymbol";
    private const string _xml_element_FileNameSymbol = "FileNameSymbol";
    private const string _xml_element_FullResolutionScale = "FullResolutionScale";
    private const string _xml_element_IsFlattened = "IsFlattened";
    private const string _xml_element_LASDatasetFilter = "LASDatasetFilter";
    private const string _xml_element_MaintainCurrentSurface = "MaintainCurrentSurface";
    private const string _xml_element_PointBudget = "PointBudget";
    private const string _xml_element_PointCountPerCentimeter = "PointCountPerCentimeter";
    private const string _xml_element_Renderers = "Renderers";
    private const string _xml_element_ScaleSymbols = "ScaleSymbols";
    private const string _xml_element_ShowFileExtent = "ShowFileExtent";
    private const string _xml_element_ShowFileName = "ShowFileName";
    private const string _xml_element_ShowResolution = "ShowResolution";
    private const string _xml_element_UseFullResolutionScale = "UseFullResolutionScale";
    private const string _xml_element_Selectable = "Selectable";
    private const string _xml_element_EyeDomeLighting = "EyeDomeLighting";
    private const string _xml_element_UseDynamicLOD = "UseDynamicLOD";
    private const string _xml_element_SelectionColor = "SelectionColor";
    private const string _xml_element_UseSelectionColor = "UseSelectionColor";

    /// <summary>
    /// JSON property names, used by both the JSON Serialize and Deserialize methods. Keep each
    /// spelling exactly as it stands, including the lowercase l in lASDatasetFilter, or JSON
    /// written earlier will no longer map onto its field.
    /// </summary>
    private const string _json_property_analysisToolsResolution = "analysisToolsResolution";
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_displayField = "displayField";
    private const string _json_property_fileExtentSymbol = "fileExtentSymbol";
    private const string _json_property_fileNameSymbol = "fileNameSymbol";
    private const string _json_property_fullResolutionScale = "fullResolutionScale";
    private const string _json_property_isFlattened = "isFlattened";
    private const string _json_property_lASDatasetFilter = "lASDatasetFilter";
    private const string _json_property_maintainCurrentSurface = "maintainCurrentSurface";
    private const string _json_property_pointBudget = "pointBudget";
    private const string _json_property_pointCountPerCentimeter = "pointCountPerCentimeter";
    private const string _json_property_renderers = "renderers";
    private const string _json_property_scaleSymbols = "scaleSymbols";
    private const string _json_property_showFileExtent = "showFileExtent";
    private const string _json_property_showFileName = "showFileName";
    private const string _json_property_showResolution = "showResolution";
    private const string _json_property_useFullResolutionScale = "useFullResolutionScale";
    private const string _json_property_selectable = "selectable";
    private const string _json_property_eyeDomeLighting = "eyeDomeLighting";
    private const string _json_property_useDynamicLOD = "useDynamicLOD";
    private const string _json_property_selectionColor = "selectionColor";
    private const string _json_property_useSelectionColor = "useSelectionColor";
    #endregion

    #region Defaults
    /// <summary>
    /// Initial values of the non-trivial settings. The JSON Serialize method repeats these numbers
    /// literally as default arguments (1.0, 1000.0, 4000000, 6, true, true), so changing a default
    /// here also needs the matching literal changed there.
    /// </summary>
    private double _analysisToolsResolution = 1.0;
    private double _fullResolutionScale = 1000.0;
    private int _pointBudget = 4000000;
    private int _pointCountPerCentimeter = 6;
    private bool _scaleSymbols = true;
    private bool _showResolution = true;
    #endregion

    #region Private Members
    /// <summary>
    /// Fields without initializers start at the language defaults: null for object references and
    /// false for flags. The JSON Serialize method passes false as the default for each of these
    /// flags.
    /// </summary>
    private CIMDataConnection _dataConnection;
    private string _displayField;
    private CIMSymbolReference _fileExtentSymbol;
    private CIMSymbolReference _fileNameSymbol;
    private bool _isFlattened;
    private LasFilter _lASDatasetFilter;
    private bool _maintainCurrentSurface;
    private CIMTinRenderer[] _renderers;
    private bool _showFileExtent;
    private bool _showFileName;
    private bool _useFullResolutionScale;
    private bool _selectable;
    private CIMEyeDomeLighting _eyeDomeLighting;
    private bool _useDynamicLOD;
    private CIMColor _selectionColor;
    private bool _useSelectionColor;
    #endregion

    #region Constructors
    /// <summary>
    /// Leaves every field at its declared default. The XML and JSON readers only touch fields whose
    /// element or property appears, so an object filled from input that lacks, say, PointBudget
    /// still reports 4000000.
    /// </summary>
    public CIMLASDatasetLayer() { }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets/sets the analysis tools resolution.
    /// </summary>
    /// <remarks>Default is 1.0.</remarks>
    public double AnalysisToolsResolution
    {
      get
      {
        return _analysisToolsResolution;
      }
      set
      {
        // No range check or equality test is made, so any double, including zero, negative values
        // or NaN, is stored. Assigning the current value again still raises the notification.
        _analysisToolsResolution = value;
        // The notification carries the XML element name, not the property name. Every setter in
        // this class follows the same pattern.
        RaisePropertyChanged(_xml_element_AnalysisToolsResolution);
      }
    }

    /// <summary>
    /// Gets or sets the dataset connection properties.
    /// </summary>
    public CIMDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        // Null is accepted and stored as is. The XML, JSON and binary writers all receive the
        // field directly, whatever its value.
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    /// Gets or sets the display field.
    /// </summary>
    public string DisplayField
    {
      get
      {
        return _displayField;
      }
      set
      {
        _displayField = value;
        RaisePropertyChanged(_xml_element_DisplayField);
      }
    }

    /// <summary>
    /// Gets/sets the tin file extent symbol
    /// </summary>
    public CIMSymbolReference FileExtentSymbol
    {
      get
      {
        return _fileExtentSymbol;
      }
      set
      {
        _fileExtentSymbol = value;
        RaisePropertyChanged(_xml_element_FileExtentSymbol);
      }
        }

    /// <summary>
    /// Gets/sets the file name symbol.
    /// </summary>
    public CIMSymbolReference FileNameSymbol
    {
      get
      {
        return _fileNameSymbol;
      }
      set
      {
        _fileNameSymbol = value;
        RaisePropertyChanged(_xml_element_FileNameSymbol);
      }
    }

    /// <summary>
    /// Gets/sets the full resolution scale.
    /// </summary>
    /// <remarks>Default is 1000.0.</remarks>
    public double FullResolutionScale
    {
      get
      {
        return _fullResolutionScale;
      }
      set
      {
        _fullResolutionScale = value;
        RaisePropertyChanged(_xml_element_FullResolutionScale);
      }
    }

    /// <summary>
    /// Gets/sets if the LASD is flattened or not.
    /// </summary>
    public bool IsFlattened
    {
      get
      {
        return _isFlattened;
      }
      set
      {
        _isFlattened = value;
        RaisePropertyChanged(_xml_element_IsFlattened);
      }
    }

    /// <summary>
    /// Gets/sets the las dataset filter.
    /// </summary>
    public LasFilter LASDatasetFilter
    {
      get
      {
        return _lASDatasetFilter;
      }
      set
      {
        // The filter object is kept by reference, so later changes made inside it do not pass
        // through this setter and raise no notification for this property.
        _lASDatasetFilter = value;
        RaisePropertyChanged(_xml_element_LASDatasetFilter);
      }
    }

    /// <summary>
    /// Gets/sets if the current surface should be maintained when redefining a 
    /// data connection.
    /// </summary>
    /// <remarks>Default is false.</remarks>
    public bool MaintainCurrentSurface
    {
      get
      {
        return _maintainCurrentSurface;
      }
      set
      {
        _maintainCurrentSurface = value;
        RaisePropertyChanged(_xml_element_MaintainCurrentSurface);
      }
    }
    /// <summary>
    /// Gets/sets the capacity available to process points on the client.
    /// </summary>
    /// <remarks>Default is 4000000.</remarks>
    public int PointBudget
    {
      get
      {
        return _pointBudget;
      }
      set
      {
        // Any int is stored, including zero or a negative count. The binary form writes it as a
        // 4-byte integer right after MaintainCurrentSurface.
        _pointBudget = value;
        RaisePropertyChanged(_xml_element_PointBudget);
      }
    }

    /// <summary>
    /// Gets/sets the point count per centimeter.
    /// </summary>
    /// <remarks>Default is 6.</remarks>
    public int PointCountPerCentimeter
    {
      get
      {
        return _pointCountPerCentimeter;
      }
      set
      {
        _pointCountPerCentimeter = value;
        RaisePropertyChanged(_xml_element_PointCountPerCentimeter);
      }
    }

    /// <summary>
    /// Gets or sets the TIN renderers.
    /// </summary>
    public CIMTinRenderer[] Renderers
    {
      get
      {
        return _renderers;
      }
      set
      {
        // Only replacing the whole array raises a notification. Writing to an element of the array
        // held here changes the layer's renderers silently, because the same array instance is
        // kept.
        _renderers = value;
        RaisePropertyChanged(_xml_element_Renderers);
      }
    }

    /// <summary>
    /// Gets/sets if the symbols are scaled.
    /// </summary>
    /// <remarks>Default is true.</remarks>
    public bool ScaleSymbols
    {
      get
      {
        return _scaleSymbols;
      }
      set
      {
        // Defaults to true, so a fresh layer writes true for this flag. The JSON writer passes
        // true as its default to match.
        _scaleSymbols = value;
        RaisePropertyChanged(_xml_element_ScaleSymbols);
      }
    }

    /// <summary>
    /// Gets/sets if the las dataset file extent is displayed or not.
    /// </summary>
    public bool ShowFileExtent
    {
      get
      {
        return _showFileExtent;
      }
      set
      {
        _showFileExtent = value;
        RaisePropertyChanged(_xml_element_ShowFileExtent);
      }
        }

    /// <summary>
    /// Gets/sets if the LASD file name is displayed or not.
    /// </summary>
    public bool ShowFileName
    {
      get
      {
        return _showFileName;
      }
      set
      {
        _showFileName = value;
        RaisePropertyChanged(_xml_element_ShowFileName);
      }
    }

    /// <summary>
    /// Gets/sets if the analysis tools resolutions is displayed.
    /// </summary>
    /// <remarks>Default is true.</remarks>
    public bool ShowResolution
    {
      get
      {
        return _showResolution;
      }
      set
      {
        // Defaults to true, like ScaleSymbols. These two are the only flags whose initial value is
        // not false.
        _showResolution = value;
        RaisePropertyChanged(_xml_element_ShowResolution);
      }
    }

    /// <summary>
    /// Gets/sets if use the full resolution scale.
    /// </summary>
    public bool UseFullResolutionScale
    {
      get
      {
        return _useFullResolutionScale;
      }
      set
      {
        _useFullResolutionScale = value;
        RaisePropertyChanged(_xml_element_UseFullResolutionScale);
      }
    }

    /// <summary>
    /// Gets/sets if the layer is selectable.
    /// </summary>
    public bool Selectable
    {
      get
      {
        return _selectable;
      }
      set
      {
        // Plain flag with no tie to SelectionColor or UseSelectionColor in this class. The three
        // settings are stored and serialized independently.
        _selectable = value;
        RaisePropertyChanged(_xml_element_Selectable);
      }
    }

    /// <summary>
    /// Gets/sets the eye dome lighting.
    /// </summary>
    public CIMEyeDomeLighting EyeDomeLighting
    {
      get
      {
        return _eyeDomeLighting;
      }
      set
      {
        _eyeDomeLighting = value;
        RaisePropertyChanged(_xml_element_EyeDomeLighting);
      }
    }

    /// <summary>
    /// Gets/sets if the point data is decimated to improve performance  when panning and zooming.
    /// </summary>
    /// <remarks>Default is false.</remarks>
    public bool UseDynamicLOD
    {
      get
      {
        return _useDynamicLOD;
      }
      set
      {
        _useDynamicLOD = value;
        RaisePropertyChanged(_xml_element_UseDynamicLOD);
      }
    }

    /// <summary>
    /// Gets/sets the selection color.
    /// </summary>
    public CIMColor SelectionColor
    {
      get
      {
        return _selectionColor;
      }
      set
      {
        // In JSON this color is read through a separate color helper and not the generic object
        // helper. See the Deserialize method below.
        _selectionColor = value;
        RaisePropertyChanged(_xml_element_SelectionColor);
      }
    }

    /// <summary>
    /// Gets/sets if the layer symbology should be used or the selection color.
    /// </summary>
    public bool UseSelectionColor
    {
      get
      {
        return _useSelectionColor;
      }
      set
      {
        _useSelectionColor = value;
        RaisePropertyChanged(_xml_element_UseSelectionColor);
      }
      }
      #endregion

    #region Public Methods (Serialization)
    /// <summary>
    /// Returns true once the element at the reader's current position has been consumed, either by
    /// the base class or by one of the name checks below. Returning false leaves unknown elements
    /// to the caller. The base gets the first chance, so an inherited element with the same name as
    /// one here would never reach these checks. Names are compared with ordinal, case-sensitive
    /// string equality, so "pointbudget" falls through to false.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AnalysisToolsResolution)
      {
        // ReadBasicElement parses the element content as the requested simple type. Each branch
        // assigns the field directly, bypassing the setter, so reading raises no change
        // notifications.
        _analysisToolsResolution = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayField)
      {
        _displayField = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_FileExtentSymbol)
      {
        _fileExtentSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_FileNameSymbol)
      {
        _fileNameSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_FullResolutionScale)
      {
        _fullResolutionScale = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_IsFlattened)
      {
        _isFlattened = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_LASDatasetFilter)
      {
        // LasFilter is read with ReadExternalElement, unlike the other object members, which use
        // ReadCIMElement. The writer uses the same WriteElement overload pattern as for the other
        // objects.
        _lASDatasetFilter = reader.ReadExternalElement<LasFilter>();
        return true;
      }
      if (reader.Name == _xml_element_MaintainCurrentSurface)
      {
        _maintainCurrentSurface = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_PointBudget)
      {
        _pointBudget = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_PointCountPerCentimeter)
      {
        _pointCountPerCentimeter = reader.ReadBasicElement<int>();
        return true;
      }
      if (reader.Name == _xml_element_Renderers)
      {
        // The renderer list is read as a whole array, which pairs with the WriteArrayElement call
        // in WriteXmlElements.
        _renderers = reader.ReadCIMArrayElement<CIMTinRenderer>();
        return true;
      }
      if (reader.Name == _xml_element_ScaleSymbols)
      {
        _scaleSymbols = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowFileExtent)
      {
        _showFileExtent = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowFileName)
      {
        _showFileName = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_ShowResolution)
      {
        _showResolution = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_UseFullResolutionScale)
      {
        _useFullResolutionScale = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_Selectable)
      {
        _selectable = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_EyeDomeLighting)
      {
        _eyeDomeLighting = reader.ReadCIMElement<CIMEyeDomeLighting>();
        return true;
      }
      if (reader.Name == _xml_element_UseDynamicLOD)
      {
        _useDynamicLOD = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_SelectionColor)
      {
        _selectionColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }
      if (reader.Name == _xml_element_UseSelectionColor)
      {
        _useSelectionColor = reader.ReadBasicElement<bool>();
        return true;
      }
      // No element name matched. The field values stay as they were, and the caller decides what
      // happens to the element.
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then one element per field of this class, in the same order
    /// as the checks in ReadXmlElement. Reading matches by name, so the XML order is not required
    /// to read back correctly.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_AnalysisToolsResolution, _analysisToolsResolution, false);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
      writer.WriteElement(_xml_element_DisplayField, _displayField, false);
      writer.WriteElement(_xml_element_FileExtentSymbol, _fileExtentSymbol, false);
      writer.WriteElement(_xml_element_FileNameSymbol, _fileNameSymbol, false);
      writer.WriteElement(_xml_element_FullResolutionScale, _fullResolutionScale, false);
      writer.WriteElement(_xml_element_IsFlattened, _isFlattened, false);
      writer.WriteElement(_xml_element_LASDatasetFilter, _lASDatasetFilter, false);
      writer.WriteElement(_xml_element_MaintainCurrentSurface, _maintainCurrentSurface, false);
      writer.WriteElement(_xml_element_PointBudget, _pointBudget, false);
      writer.WriteElement(_xml_element_PointCountPerCentimeter, _pointCountPerCentimeter, false);
      // Renderers are the only array-valued member, so this is the only WriteArrayElement call. It
      // pairs with ReadCIMArrayElement on the read side.
      writer.WriteArrayElement(_xml_element_Renderers, _renderers, false);
      writer.WriteElement(_xml_element_ScaleSymbols, _scaleSymbols, false);
      writer.WriteElement(_xml_element_ShowFileExtent, _showFileExtent, false);
      writer.WriteElement(_xml_element_ShowFileName, _showFileName, false);
      writer.WriteElement(_xml_element_ShowResolution, _showResolution, false);
      writer.WriteElement(_xml_element_UseFullResolutionScale, _useFullResolutionScale, false);
      writer.WriteElement(_xml_element_Selectable, _selectable, false);
      writer.WriteElement(_xml_element_EyeDomeLighting, _eyeDomeLighting, false);
      writer.WriteElement(_xml_element_UseDynamicLOD, _useDynamicLOD, false);
      writer.WriteElement(_xml_element_SelectionColor, _selectionColor, false);
      writer.WriteElement(_xml_element_UseSelectionColor, _useSelectionColor, false);
    }

    /// <summary>
    /// Adds the base properties, then this class's properties, to the given JSON object. Simple
    /// values are passed together with the default they have in a new layer (the Defaults
    /// initializers, or false for flags). Object and array members are passed with the settings
    /// only.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_analysisToolsResolution, _analysisToolsResolution, 1.0, settings);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddValueProperty(_json_property_displayField, _displayField, true);
      jObject.AddCIMObjectProperty(_json_property_fileExtentSymbol, _fileExtentSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_fileNameSymbol, _fileNameSymbol, settings);
      jObject.AddValueProperty(_json_property_fullResolutionScale, _fullResolutionScale, 1000.0, settings);
      jObject.AddValueProperty(_json_property_isFlattened, _isFlattened, false, settings);
      jObject.AddCIMObjectProperty(_json_property_lASDatasetFilter, _lASDatasetFilter, settings);
      jObject.AddValueProperty(_json_property_maintainCurrentSurface, _maintainCurrentSurface, false, settings);
      jObject.AddValueProperty(_json_property_pointBudget, _pointBudget, 4000000, settings);
      jObject.AddValueProperty(_json_property_pointCountPerCentimeter, _pointCountPerCentimeter, 6, settings);
      // The renderer array goes through the array helper, matching TrySetCIMObjectArrayMember in
      // Deserialize.
      jObject.AddCIMObjectArrayProperty(_json_property_renderers, _renderers, settings);
      jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, true, settings);
      jObject.AddValueProperty(_json_property_showFileExtent, _showFileExtent, false, settings);
      jObject.AddValueProperty(_json_property_showFileName, _showFileName, false, settings);
      jObject.AddValueProperty(_json_property_showResolution, _showResolution, true, settings);
      jObject.AddValueProperty(_json_property_useFullResolutionScale, _useFullResolutionScale, false, settings);
      jObject.AddValueProperty(_json_property_selectable, _selectable, false, settings);
      jObject.AddCIMObjectProperty(_json_property_eyeDomeLighting, _eyeDomeLighting, settings);
      jObject.AddValueProperty(_json_property_useDynamicLOD, _useDynamicLOD, false, settings);
      jObject.AddCIMObjectProperty(_json_property_selectionColor, _selectionColor, settings);
      jObject.AddValueProperty(_json_property_useSelectionColor, _useSelectionColor, false, settings);
    }

    /// <summary>
    /// Fills fields from the JSON object after the base has read its own properties. The TrySet
    /// helpers receive each field by ref, so the helper decides whether to overwrite it. A new
    /// layer therefore keeps its declared defaults for any property the helper leaves alone.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_analysisToolsResolution, ref _analysisToolsResolution);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataConnection, ref _dataConnection, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_displayField, ref _displayField);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_fileExtentSymbol, ref _fileExtentSymbol, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_fileNameSymbol, ref _fileNameSymbol, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_fullResolutionScale, ref _fullResolutionScale);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isFlattened, ref _isFlattened);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_lASDatasetFilter, ref _lASDatasetFilter, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_maintainCurrentSurface, ref _maintainCurrentSurface);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_pointBudget, ref _pointBudget);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_pointCountPerCentimeter, ref _pointCountPerCentimeter);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_renderers, ref _renderers, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scaleSymbols, ref _scaleSymbols);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showFileExtent, ref _showFileExtent);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showFileName, ref _showFileName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showResolution, ref _showResolution);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useFullResolutionScale, ref _useFullResolutionScale);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_selectable, ref _selectable);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_eyeDomeLighting, ref _eyeDomeLighting, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useDynamicLOD, ref _useDynamicLOD);
      // Unlike every other line here, the field is assigned from a return value and is not passed
      // by ref. Whatever the color helper returns, including when the property is absent, replaces
      // any color already held.
      _selectionColor = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_selectionColor, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_useSelectionColor, ref _useSelectionColor);
    }
    #endregion

        /// <summary>
        /// Static entry point that parses a JSON string into a new layer through JsonUtils. The
        /// settings argument may be omitted, in which case null is passed on.
        /// </summary>
        public static CIMLASDatasetLayer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMLASDatasetLayer>(json, settings);
        }

        /// <summary>
        /// Produces this layer's JSON text through JsonUtils, which in turn relies on the Serialize
        /// override above for this class's properties.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

    /// <summary>
    /// Returns the result of ProJsonUtils.Clone for this instance, typed as CIMLASDatasetLayer, so
    /// a clone only carries what the JSON round trip carries.
    /// </summary>
    public CIMLASDatasetLayer Clone()
    {
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Fixed identifier for this class in the binary format. Serialize writes it in front of the
    /// data when writeCLSID is true. Changing any part of it changes the identifier every written
    /// stream carries.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2189054442, 32544, 18625, 181, 226, 178, 1, 1, 225, 218, 87);

    #region Internal Methods (Serialization)
    /// <summary>
    /// Reads the base data and then each field, in exactly the order the binary Serialize writes
    /// them. The class Guid is not read here, so when the stream was written with writeCLSID set,
    /// the caller must already have consumed it. Every field is overwritten, so nothing depends on
    /// the declared defaults.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // BinaryReader reads the double as 8 bytes. This must match writer.Write on the double field
      // at the same position.
      _analysisToolsResolution = reader.ReadDouble();
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      // The string is read with a character-count size prefix. The writer uses the same
      // StringSizeType so the two stay aligned.
      _displayField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _fileExtentSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _fileNameSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _fullResolutionScale = reader.ReadDouble();
      // Flags are stored as variant booleans through BinaryUtil, and every flag read in this
      // method passes the same true argument.
      _isFlattened = BinaryUtil.ReadVariantBool(reader, true);
      _lASDatasetFilter = BinaryUtil.ReadCIMObject(reader) as LasFilter;
      _maintainCurrentSurface = BinaryUtil.ReadVariantBool(reader, true);
      // PointBudget and PointCountPerCentimeter are adjacent 4-byte integers. Swapping their order
      // in only one of the two methods would not fail; it would silently exchange the two values,
      // for example giving a budget of 6 and 4000000 points per centimeter.
      _pointBudget = reader.ReadInt32();
      _pointCountPerCentimeter = reader.ReadInt32();
            // The renderer array is read through a ref parameter instead of an assignment, pairing
            // with WriteCIMObjectArray in Serialize.
            BinaryUtil.ReadCIMObjectArray(ref _renderers, reader);
      _scaleSymbols = BinaryUtil.ReadVariantBool(reader, true);
      _showFileExtent = BinaryUtil.ReadVariantBool(reader, true);
      _showFileName = BinaryUtil.ReadVariantBool(reader, true);
      _showResolution = BinaryUtil.ReadVariantBool(reader, true);
      _useFullResolutionScale = BinaryUtil.ReadVariantBool(reader, true);
      _selectable = BinaryUtil.ReadVariantBool(reader, true);
      _eyeDomeLighting = BinaryUtil.ReadCIMObject(reader) as CIMEyeDomeLighting;
      _useDynamicLOD = BinaryUtil.ReadVariantBool(reader, true);
      // The selection color is read as a generic CIM object and cast with as. A stored object of
      // another type would leave the field null instead of throwing.
      _selectionColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _useSelectionColor = BinaryUtil.ReadVariantBool(reader, true);
    }

    /// <summary>
    /// Writes the class Guid only when asked, then the base data, then this class's fields.
    /// Inserting a new field means adding it at the same position in both this method and the
    /// binary Deserialize.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
       BinaryUtil.WriteGuid(CLSID, writer);
      // False is passed for the base's writeCLSID flag, so the base is asked not to write an
      // identifier of its own after this class's Guid.
      base.Serialize(writer, false);
      // Each double is written as 8 bytes. The field order from here on must match the reads in
      // the binary Deserialize one for one.
      writer.Write(_analysisToolsResolution);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteString(_displayField, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_fileExtentSymbol, writer);
      BinaryUtil.WriteCIMObject(_fileNameSymbol, writer);
      writer.Write(_fullResolutionScale);
      BinaryUtil.WriteVariantBool(_isFlattened, writer);
      BinaryUtil.WriteCIMObject(_lASDatasetFilter, writer);
      BinaryUtil.WriteVariantBool(_maintainCurrentSurface, writer);
      // Both counts are written as 4-byte integers, matching the two ReadInt32 calls.
      writer.Write(_pointBudget);
      writer.Write(_pointCountPerCentimeter);
      BinaryUtil.WriteCIMObjectArray(_renderers, writer);
      BinaryUtil.WriteVariantBool(_scaleSymbols, writer);
      BinaryUtil.WriteVariantBool(_showFileExtent, writer);
      BinaryUtil.WriteVariantBool(_showFileName, writer);
      BinaryUtil.WriteVariantBool(_showResolution, writer);
      BinaryUtil.WriteVariantBool(_useFullResolutionScale, writer);
      BinaryUtil.WriteVariantBool(_selectable, writer);
      BinaryUtil.WriteCIMObject(_eyeDomeLighting, writer);
      BinaryUtil.WriteVariantBool(_useDynamicLOD, writer);
      BinaryUtil.WriteCIMObject(_selectionColor, writer);
      BinaryUtil.WriteVariantBool(_useSelectionColor, writer);
    }
    #endregion
  }
}
