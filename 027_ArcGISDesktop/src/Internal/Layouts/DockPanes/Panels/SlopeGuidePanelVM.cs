/*
 * Backs the slope guide options panel. Query loads the CIM definition of the first selected slope
 * guide, copies its stored settings into backing fields, and calls InitMap to resolve the map
 * frame, build the field picker for the chosen layer and collect validation messages. Each
 * editable property writes through SaveChanges, which stores the value and commits an update
 * operation without being awaited. A SelectedFieldName change in the field picker flows back into
 * IntervalFieldName through a PropertyChanged handler, and HasWarning and WarningText expose the
 * validation list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class SlopeGuidePanelVM : MapSurroundPanelVM
  {
    #region Private Variables

    /// <summary>
    /// Set by Query and read by InitMap and SaveChanges. InitMap dereferences it without a null
    /// check, so Query must load it first.
    /// </summary>
    private CIMSlopeGuide _cimSlopeGuide = null;
    private DoubleEditAttributes _contourInvervalAttributes = null;
    private List<esriFieldType> _allowedFieldTypes = new List<esriFieldType>() { esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeString };
    private List<string> _ignoredFieldNames = new List<string>() { "SHAPE_Length", "SHAPE_Area" };
    private HashSet<string> _expectedFieldNames = new HashSet<string>() { "contour_interval", "ContourInterval" };
    private HashSet<string> _expectedLayerNames = new HashSet<string>() { "TLM10_Index", "TLM25_Index", "TLM50_Index", "TLM100_Index", "TLM250_Index", "TM10_Index", "TM25_Index", "TM50_Index", "TM100_Index", "TM250_Index" };
    private HashSet<FieldType> _expectedFieldTypes = new HashSet<FieldType>() { FieldType.Double, FieldType.Single, FieldType.Integer, FieldType.SmallInteger, FieldType.String };
    private List<string> _errorList = new List<string>();
    private string _layerURI = "";
    private string _intervalFieldName = "";
    private string _mapUri;
    private bool _updateDynamically = true;
    /// <summary>
    /// These defaults apply until Query reads the stored values, and Query passes the same numbers
    /// as its fallbacks.
    /// </summary>
    private int _scale = 50000;
    private double? _contourInterval = 20;
    private FieldsPickerProperties _fieldPickerProps;

    #endregion

    #region Public Properties

    internal override void Create()
    {      
      base.Create();
    }

    internal override string Caption => Properties.Resources.SlopeGuideOptions;

    #endregion

    internal override async Task Query()
    {
      // Get the current surround 
      if (_elements == null || _elements.Length < 1)
        return;

      // Without a slope guide definition there is nothing to load, and InitMap would dereference
      // null, so the method stops here.
      _cimSlopeGuide = GetCIMSlopeGuide();
      if (_cimSlopeGuide == null)
        return;

      await base.Query();

      // Backing fields are assigned directly rather than through the properties, so loading does
      // not go through SaveChanges and commit the values back. Change notifications are raised by
      // hand instead.
      _updateDynamically = InitialValue("AutoUpdate", true);
      NotifyPropertyChanged("UpdateDynamically");

      _layerURI = InitialValue("SlopeGuideLayerURI", "");
      NotifyPropertyChanged("LayerURI");

      // InitMap must run before the interval field is read, because it creates the
      // FieldPickerProps that receives the selected name.
      InitMap();

      _intervalFieldName = InitialValue("ContourIntervalField", "");
      if (FieldPickerProps != null)
      {
        // This raises the picker's change event, which reaches IntervalFieldName with the value
        // already held in _intervalFieldName.
        FieldPickerProps.SelectedFieldName = _intervalFieldName;
      }
      NotifyPropertyChanged("IntervalFieldName");

      _contourInterval = InitialValue("ContourInterval", 20);
      NotifyPropertyChanged("ContourInterval");

      _scale = InitialValue("MapScale", 50000);
      NotifyPropertyChanged("MapScale");
    }

    private async Task SaveChanges<T>(string propertyName, T value)
    {
      // The name is read before WriteValue and fills the TopographicRes.UpdateSlopeGuideOp caption
      // of the committed operation.
      var oldName = _cimSlopeGuide?.Name;
      WriteValue(propertyName, value);
      await CommitAsync(string.Format(TopographicRes.UpdateSlopeGuideOp, oldName), false);
    }

    /// <summary>
    /// Scans the layer's field descriptions on the queued worker thread and blocks for the result.
    /// A field of an expected type whose name matches contour_interval or ContourInterval, ignoring
    /// case, wins at once; otherwise the first field of an expected type is returned. For example,
    /// fields Elev (Double) then CONTOUR_INTERVAL (Integer) give CONTOUR_INTERVAL, and Elev alone
    /// gives Elev. A non-feature layer or no matching field gives null.
    /// </summary>
    private string FindContourIntervalField(MapMember layer)
    {
      string result = null;
      var featureLayer = layer as BasicFeatureLayer;
      if (featureLayer != null)
      {
        result = QueuedTask.Run(() =>
        {
          var fieldDecriptions = featureLayer.GetFieldDescriptions();
          if (fieldDecriptions == null)
            return null;

          string altField = null;
          foreach (var fieldDesc in fieldDecriptions)
          {
            //expected field names, type is single, double, integer, shortinteger, or string
            if (_expectedFieldTypes.Contains(fieldDesc.Type))
            {
              //expected field name
              if (_expectedFieldNames.Contains(fieldDesc.Name, System.StringComparer.OrdinalIgnoreCase))
              {
                altField = fieldDesc.Name;
                break;
              }
              //any interval field
              else if (string.IsNullOrEmpty(altField))
              {
                altField = fieldDesc.Name;
              }
            }
          }
          return altField;
        }).Result;
      }
      return result;
    }


    private void InitMap()
    {
      // A missing container or frame leaves mapFrame null, which clears _mapUri and so turns
      // IsMapEnabled false.
      var mapFrame = _container?.FindElement(MapFrameName, true) as MapFrame;

      _mapUri = mapFrame?.Map?.URI;
      NotifyPropertyChanged("MapURI");
      NotifyPropertyChanged("IsMapEnabled");
      NotifyPropertyChanged("UseContourField");

      // The picker is replaced on every call, even when no layer matches LayerURI and layer is
      // null.
      var layer = mapFrame?.FindLayer(LayerURI);

      FieldPickerProps = new FieldsPickerProperties(layer);
      FieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
      FieldPickerProps.FieldNamesToIgnore = _ignoredFieldNames;

      // Validation reads the CIM definition, not the panel's backing fields. With auto update on,
      // the frame, its camera scale, the layer and the interval field are checked. With it off,
      // only the stored MapScale must be above 0 and at most 250000. In both modes the contour
      // interval must lie in 1..200. For example, auto update with a camera scale of 300000 and no
      // layer yields two messages, and WarningText shows the scale one.
      _errorList.Clear();

      if (_cimSlopeGuide.AutoUpdate)
      {
        if (mapFrame == null)
        {
          _errorList.Add(TopographicRes.SlopeGuideMissingMapFrame);
        }
        if (mapFrame != null)
        {
          // A frame without a camera gives a null comparison, which is false, so no scale message
          // is added.
          if (mapFrame.Camera?.Scale > 250000)
          {
            _errorList.Add(TopographicRes.SlopeGuideInvalidMapScale);
          }
        }
        if (layer == null)
        {
          _errorList.Add(TopographicRes.SlopeGuideLayerSourceTooltip);
        }
        if (string.IsNullOrEmpty(_cimSlopeGuide.ContourIntervalField))
        {
          _errorList.Add(TopographicRes.SlopeGuideMissingContourField);
        }
      }
      else
      {
        if (_cimSlopeGuide.MapScale <= 0 || _cimSlopeGuide.MapScale > 250000)
        {
          _errorList.Add(TopographicRes.SlopeGuideInvalidMapScale);
        }
      }
      if (_cimSlopeGuide.ContourInterval < 1 || _cimSlopeGuide.ContourInterval > 200)
      {
        _errorList.Add(TopographicRes.SlopeGuideInvalidContourInterval);
      }

      NotifyPropertyChanged("HasWarning");
      NotifyPropertyChanged("WarningText");
    }

    private CIMSlopeGuide GetCIMSlopeGuide()
    {
      if (_elements == null || _elements.Length < 1)
        return null;

      // Only the first selected element is used, and any element that is not a SlopeGuide gives
      // null.
      return (_elements[0] as SlopeGuide)?.CIMElement as CIMSlopeGuide;
    }

    public bool IsLicensed => LicenseUtil.IsTopographicLicensed();

    public Visibility HasWarning
    {
      get { return (_errorList.Count > 0) ? Visibility.Visible : Visibility.Collapsed; }
    }

    public string WarningText
    {
      // Only the first message is shown, and the result is null when the list is empty.
      get { return _errorList.FirstOrDefault(); }
    }

    public string LayerURI
    {
      get
      {
        return _layerURI;
      }
      set
      {
        // Saving is started without being awaited. The picker is then rebuilt for the new layer so
        // its field list matches; without a map frame the old picker stays.
        if (SetProperty(ref _layerURI, value, () => LayerURI))
        {
          _ = SaveChanges("SlopeGuideLayerURI", _layerURI);

          var mapFrame = _container?.FindElement(MapFrameName, true) as MapFrame;
          if (mapFrame != null)
          {
            var layer = mapFrame.FindLayer(_layerURI);
            FieldPickerProps = new FieldsPickerProperties(layer);
            FieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
            FieldPickerProps.FieldNamesToIgnore = _ignoredFieldNames;
          }
        }
      }
    }

    public string IntervalFieldName
    {
      get
      {
        return _intervalFieldName;
      }
      set
      {
        if (SetProperty(ref _intervalFieldName, value, () => IntervalFieldName))
        {
          _ = SaveChanges("ContourIntervalField", _intervalFieldName);
        }
      }
    }

    public bool UpdateDynamically
    {
      get
      {
        return _updateDynamically;
      }
      set
      {
        if (SetProperty(ref _updateDynamically, value, () => UpdateDynamically))
        {
          _ = SaveChanges("AutoUpdate", _updateDynamically);
          // UseContourField is derived from UpdateDynamically, so bindings to it are refreshed as
          // well.
          NotifyPropertyChanged("UseContourField");
        }
      }
    }

    public Scale MapScale
    {
      get
      {
        return new Scale(_scale, ScalesHelper.ScaleToString(_scale, ScalesHelper.DefaultMapScaleFormat, true));
      }
      set
      {
        // The cast truncates any fraction, so 24999.7 is stored and saved as 24999. An equal value
        // does nothing.
        int inputScale = (int)value.Value;
        if (!EqualityComparer<int>.Default.Equals(_scale, inputScale))
        {
          _scale = inputScale;
          NotifyPropertyChanged("MapScale");
          _ = SaveChanges("MapScale", _scale);
        }
      }
    }

    public double? ContourInterval
    {
      get
      {
        return _contourInterval;
      }
      set
      {
        if (SetProperty(ref _contourInterval, value, () => ContourInterval))
        {
          // The saved value is an integer: null is saved as 0, and 12.6 as 12.
          _ = SaveChanges("ContourInterval", (int)(_contourInterval ?? 0));
        }
      }
    }

    public DoubleEditAttributes ContourInvervalAttributes
    {
      get
      {
        // The attributes are created once, on first read. Their integer steps and 1..200 range
        // match the interval check in InitMap, and the same display unit is used for entry and for
        // display.
        if (_contourInvervalAttributes == null)
        {
          _contourInvervalAttributes = new DoubleEditAttributes();
          _contourInvervalAttributes.Type = DoubleEditType.Integer;
          _contourInvervalAttributes.Units = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Linear);
          _contourInvervalAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Linear);
          _contourInvervalAttributes.Increment = 1;
          _contourInvervalAttributes.Minimum = 1;
          _contourInvervalAttributes.Maximum = 200;
        }
        return _contourInvervalAttributes;
      }
    }

    ////////////////////////////////////////////////////////////
    /// <summary>
    /// If this panel can interact with the map at runtime. The map must be enabled
    /// and auto update must be enabled.
    /// </summary>
    public bool UseContourField
    {
      get
      {
        return IsMapEnabled && UpdateDynamically;
      }
    }

    public bool IsMapEnabled
    {
      get
      {
        // The map is usable only with a map frame name, a resolved map URI and a topographic
        // license.
        return (!string.IsNullOrEmpty(MapFrameName) && !string.IsNullOrEmpty(MapURI) && IsLicensed);
      }
    }

    public string MapURI
    {
      get { return _mapUri; }
      set { SetProperty(ref _mapUri, value, () => MapURI); }
    }

    public System.Func<MapMember, bool> MapMemberFilter
    {
      get
      {
        return new System.Func<MapMember, bool>(MapMemberFilterFunc);
      }
    }

    /// <summary>
    /// A feature layer passes when it is connected and its ShapeType is mitaDorType.mitaDorPolygon.
    /// A group layer passes when any descendant passes, checked recursively, and every other member
    /// fails.
    /// </summary>
    public bool MapMemberFilterFunc(MapMember layer)
    {
      if (layer is FeatureLayer featLayer)
      {
        if (layer.ConnectionStatus == ArcGIS.Desktop.Mapping.ConnectionStatus.Connected && featLayer.ShapeType == mitaDorType.mitaDorPolygon)
        {
          return true;
        }
      }
      else if (layer is GroupLayer group)
      {
        foreach (var child in group.Layers)
        {
          if (MapMemberFilterFunc(child))
          {
            return true;
          }
        }
      }

      return false;
    }

    /////////////////////////////////////////////////////////////
    /// <summary>
    /// Handle events from field pickers
    /// </summary>
    public FieldsPickerProperties FieldPickerProps
    {
      get { return _fieldPickerProps; }
      set
      {
        // The old picker is unsubscribed before replacement, so it no longer drives
        // IntervalFieldName.
        if (FieldPickerProps != null)
        {
          FieldPickerProps.PropertyChanged -= FieldPickerProps_PropertyChanged;
        }
        if (SetProperty(ref _fieldPickerProps, value, () => FieldPickerProps))
        {
          if (FieldPickerProps != null)
          {
            FieldPickerProps.PropertyChanged += FieldPickerProps_PropertyChanged;
          }
        }
      }
    }

    private void FieldPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var p = sender as FieldsPickerProperties;
      if (p == null || e == null || string.IsNullOrEmpty(e.PropertyName))
      {
        return;
      }

      if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName))
      {
        // Routing the name through the property setter saves it via SaveChanges.
        IntervalFieldName = p.SelectedFieldName;
      }
    }
  }
}
