/*
 * View model for a layout panel that edits the selected elevation guide bar elements through
 * key/value properties. Query reads each property from the selected elements with InitialValue,
 * stores it in a backing field and raises change notifications, with _querying set so that
 * SetMapFrameNameAsync does nothing while values are loading. Setters write changes with
 * WriteValue and then CommitAsync under one operation name. Band colors are different: they go to
 * Element.ApplyStyleAsync with a band key. _settingMapFrameName lets a map frame change make a
 * single commit even if the band layer value is written in the meantime.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class ElevationGuideBarPanelVM : TopoSurroundPanelVM
  {
    public ElevationGuideBarPanelVM() {}

    #region Fields

    /// <summary>
    /// True only while Query loads values, so property setters that bindings call back during
    /// loading do not write or commit.
    /// </summary>
    private bool _querying;
    private string _mapUri;
    private string _mapFrameName;
    /// <summary>
    /// True while SetMapFrameNameAsync runs; SetElevationBandLayerURIAsync then writes its value
    /// without a commit of its own.
    /// </summary>
    private bool _settingMapFrameName;
    private bool _autoUpdate;
    private double? _rotation;
    private CIMColor _highestBandColor;
    private CIMColor _highBandColor;
    private CIMColor _mediumBandColor;
    private CIMColor _lowBandColor;
    /// <summary>
    /// A layer passes HasElevationFields only when it has all three of these fields, matched
    /// without regard to case.
    /// </summary>
    private List<string> _expectedFieldNames = new List<string> { "total_bands", "high_value", "band_value" };
    private string _elevationBandLayerUri = "";
    /// <summary>
    /// Stored band count, kept between 2 and 4 by SetNumberOfBandsAsync; the NumberOfBands property
    /// shows it offset by 2.
    /// </summary>
    private int _numberOfBands = 4;
    private DelayedExecute _deAngle = new DelayedExecute();
    private Visibility _HasWarning = Visibility.Collapsed;
    #endregion

    /// <summary>
    /// Does nothing when no elements are selected. The band layer URI is loaded before InitMap
    /// runs, and InitMap needs the map frame name already loaded to resolve the map URI.
    /// </summary>
    internal override async Task Query()
    {
      if (_elements == null)
        return;
      if (_elements.Length < 1)
        return;
      _querying = true;
      _mapFrameName = InitialValue<string>("MapFrame", string.Empty);
      NotifyPropertyChanged("MapFrameName");
      _autoUpdate = InitialValue<bool>("AutoUpdate", false);
      NotifyPropertyChanged("AutoUpdate");
      _rotation = InitialValue<double?>("Rotation", 90.0);
      NotifyPropertyChanged("Rotation");
      _elevationBandLayerUri = InitialValue<string>("ElevationBandLayerURI", null);
      NotifyPropertyChanged("ElevationBandLayerURI");

      InitMap();
      
      _numberOfBands =InitialValue<int>("NumberOfBands", 4);
      NotifyPropertyChanged("NumberOfBands");

      // The comparer compares only the colors taken from the two symbols, so elements whose
      // symbols differ but share a color count as the same value; if there is no symbol reference,
      // the color field becomes whatever SymbolUtil.GetColor returns for a null symbol.
      var HighestBandColorSR = InitialValue<CIMSymbolReference>("HighestBandSymbol", null, (x, y) =>
      {
        return ArcGIS.Core.CIM.CIMColor.AreEqual(SymbolUtil.GetColor(x?.Symbol, false), SymbolUtil.GetColor(y?.Symbol, false));
      });
      _highestBandColor = SymbolUtil.GetColor(HighestBandColorSR?.Symbol, false);
      NotifyPropertyChanged("HighestBandColor");

      var HighBandColorSR = InitialValue<CIMSymbolReference>("HighBandSymbol", null, (x, y) =>
      {
        return ArcGIS.Core.CIM.CIMColor.AreEqual(SymbolUtil.GetColor(x?.Symbol, false), SymbolUtil.GetColor(y?.Symbol, false));
      });
      _highBandColor = SymbolUtil.GetColor(HighBandColorSR?.Symbol, false);
      NotifyPropertyChanged("HighBandColor");

      var MediumBandColorSR = InitialValue<CIMSymbolReference>("MediumBandSymbol", null, (x, y) =>
      {
        return ArcGIS.Core.CIM.CIMColor.AreEqual(SymbolUtil.GetColor(x?.Symbol, false), SymbolUtil.GetColor(y?.Symbol, false));
      });
      _mediumBandColor = SymbolUtil.GetColor(MediumBandColorSR?.Symbol, false);
      NotifyPropertyChanged("MediumBandColor");

      var LowBandColorSR = InitialValue<CIMSymbolReference>("LowBandSymbol", null, (x, y) =>
      {
        return ArcGIS.Core.CIM.CIMColor.AreEqual(SymbolUtil.GetColor(x?.Symbol, false), SymbolUtil.GetColor(y?.Symbol, false));
      });
      _lowBandColor = SymbolUtil.GetColor(LowBandColorSR?.Symbol, false);
      NotifyPropertyChanged("LowBandColor");

      IsVisible.GetValueOrDefault();

      // The warning shows only when the stored band count is 1 or less, which is below the range
      // SetNumberOfBandsAsync accepts.
      if (_numberOfBands > 1)
        _HasWarning = Visibility.Collapsed;
      else
        _HasWarning = Visibility.Visible;
      NotifyPropertyChanged("HasWarning");

      _querying = false;
      await base.Query();
    }


    internal override string Caption
    {
      get
      {
        return Properties.Resources.ElevationGuideBar;
      }
    }

    /// <summary>
    /// Runs the field lookup on QueuedTask and blocks until it has the result; only a
    /// BasicFeatureLayer can pass, and null or other layer types give false.
    /// </summary>
    private bool HasElevationFields(MapMember layer)
    {
      if (layer == null)
        return false;

      BasicFeatureLayer fl = layer as BasicFeatureLayer;
      if(fl != null)
      {
        return QueuedTask.Run(() =>
        {
          var fields = fl.GetFieldDescriptions();
          if (fields == null)
            return false;
          return _expectedFieldNames.All(item => fields.Any(field => string.Compare(item, field.Name, true) == 0));
        }, TaskCreationOptions.None).Result;
      }

      return false;
    }

    /// <summary>
    /// Looks up the element named by MapFrameName in _container, and uses its map URI only if that
    /// element is a MapFrame; otherwise the URI is null. It sets the field directly, so MapURI's
    /// setter logic is skipped.
    /// </summary>
    private void InitMap()
    {
      MapFrame mapFrame = _container?.FindElement(MapFrameName, true) as MapFrame;
      _mapUri = mapFrame?.Map?.URI;
      NotifyPropertyChanged("MapURI");
      NotifyPropertyChanged("IsMapEnabled");
    }

    /// <summary>
    /// Requires a map frame name, a resolved map URI and a topographic license.
    /// </summary>
    public bool IsMapEnabled
    {
      get
      {
        return !string.IsNullOrEmpty(MapFrameName) && !string.IsNullOrEmpty(MapURI) && IsLicensed;
      }
    }

    public string MapURI
    {
      get
      {
        return _mapUri;
      }
      set
      {
        SetProperty(ref _mapUri, value, () => MapURI);
      }
    }

    public string ElevationBandLayerURI
    {
      get
      {
        return _elevationBandLayerUri;
      }
      set
      {
        // Writes and commits only when the value changes and is non-empty, so clearing the URI
        // changes only the local field.
        if (SetProperty(ref _elevationBandLayerUri, value, () => ElevationBandLayerURI))
        {
          if(!string.IsNullOrEmpty(_elevationBandLayerUri))
          {
            SetElevationBandLayerURIAsync(_elevationBandLayerUri);
          }
        }
      }
    }

    internal async Task SetElevationBandLayerURIAsync(string uri)
    {
      WriteValue("ElevationBandLayerURI", uri);
      if (!_settingMapFrameName)
        await CommitAsync(TopographicRes.OperationUpdateElevationGuideBars);
    }

    public Func<MapMember, bool> MapMemberFilter
    {
      get
      {
        return new Func<MapMember, bool>(MapMemberFilterFunc);
      }
    }

    /// <summary>
    /// Accepts a connected FeatureLayer whose ShapeType is mitaDorPolygon. A GroupLayer passes if
    /// any layer beneath it passes, checked recursively. Every other member gives false.
    /// </summary>
    public bool MapMemberFilterFunc(MapMember layer)
    {
      if(layer is FeatureLayer fl)
      {
        if(layer.ConnectionStatus == ConnectionStatus.Connected)
        {
          if(fl.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
            return true;
        }
      }
      else if (layer is GroupLayer gl)
      {
        foreach (var cl in gl.Layers)
          if (MapMemberFilterFunc(cl))
            return true;
      }
      return false;
    }
    
    public override string MapFrameName
    {
      get
      {
        return _mapFrameName;
      }
      set
      {
        if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
        {
          SetMapFrameNameAsync(value);
        }
      }
    }

    /// <summary>
    /// Resolves the map for the new frame before the frame name is written, so MapURI and
    /// IsMapEnabled follow the new frame; the flag stays set until the commit has finished.
    /// </summary>
    internal override async Task SetMapFrameNameAsync(string name)
    {
      if (_querying)
        return;

      _settingMapFrameName = true;
      InitMap();
      WriteValue("MapFrame", name);
      await CommitAsync(TopographicRes.OperationUpdateElevationGuideBars);
      _settingMapFrameName = false;
    }

    public bool IsLicensed
    {
      get
      {
        return LicenseUtil.IsTopographicLicensed();
      }
    }

    public int NumberOfBands
    {
      get
      {
        // Presents the stored count minus 2, so the stored range 2..4 appears as 0..2; for example
        // a UI value of 1 is stored as 3.
        return _numberOfBands - 2;
      }
      set
      {
        SetNumberOfBandsAsync(value + 2);
      }
    }
    
    internal Task SetNumberOfBandsAsync(int value)
    {
      // Values outside 2..4 are dropped without writing or committing.
      if (value < 2 || value > 4)
        return Task.FromResult(0);
      
      WriteValue("NumberOfBands", value);
      return CommitAsync(TopographicRes.OperationUpdateElevationGuideBars);
    }

    public bool AutoUpdate
    {
      get
      {
        // Reports false whenever the map URI, map frame name or band layer URI is empty, whatever
        // value is stored.
        if (IsElevationBandLayerURIEnabled)
          return false;
        return _autoUpdate;
      }
      set
      {
        SetAutoUpdate(value);
      }
    }

    internal Task SetAutoUpdate(bool value)
    {
      // Switching auto update off while the stored count is 1 resets the count to 4 before
      // AutoUpdate is written.
      if(value == false)
      {
        if (_numberOfBands == 1)
        {
          _numberOfBands = 4;
          SetNumberOfBandsAsync(4);
        }
      }
      WriteValue("AutoUpdate", value);
      return CommitAsync(TopographicRes.OperationUpdateElevationGuideBars);
    }

    public double? Rotation
    {
      get { return _rotation; }
      set
      {
        if (value == null)
          return;

        var val = value.Value;
        // Out-of-range input goes to the other end of the range rather than wrapping by 360: -30
        // becomes 359 and 400 becomes 0.
        if (val < 0)
          val = 359.0;
        else if (val > 359)
          val = 0;

        // The value is not applied here; it is handed to _deAngle with 400 and SetRotation as the
        // callback, which calls SetRotationAsync.
        _deAngle.Execute(400, new Action<object>(SetRotation), val);
      }
    }

    private void SetRotation(object value)
    {
      SetRotationAsync((double)value);
    }

    internal Task SetRotationAsync(double value)
    {
      // Writes and commits only when the rotation actually changes.
      if (SetProperty(ref _rotation, value, () => Rotation))
      {
        WriteValue("Rotation", value);
        return CommitAsync(TopographicRes.OperationUpdateElevationGuideBars);
      }
      return Task.FromResult(0);
    }

    public CIMColor HighestBandColor
    {
      get
      {
        return _highestBandColor;
      }
      set
      {
        HighestBandColorAsync(value);
      }
    }

    internal async Task HighestBandColorAsync(CIMColor value)
    {
      // Applies the color as a Color sub-style to every selected element for the "highest" band;
      // the other color setters do the same with their own band key.
      if (SetProperty(ref _highestBandColor, value, () => HighestBandColor))
      {
        await Element.ApplyStyleAsync(_view, _elements, value.ToXml(), ServiceContracts.SubStyle.Color, false, "highest");
      }
    }

    public bool IsElevationBandLayerURIEnabled
    {
      get
      {
        // True when any of the map URI, map frame name or band layer URI is empty; AutoUpdate
        // relies on this.
        return string.IsNullOrEmpty(MapURI) || string.IsNullOrEmpty(MapFrameName) || string.IsNullOrEmpty(ElevationBandLayerURI);
      }
    }

    public bool IsNumberOfBandsEnabled
    {
      get
      {
        return !string.IsNullOrEmpty(ElevationBandLayerURI);
      }
    }

    public CIMColor HighBandColor
    {
      get
      {
        return _highBandColor;
      }
      set
      {
        HighBandColorAsync(value);
      }
    }

    internal async Task HighBandColorAsync(CIMColor value)
    {
      if (SetProperty(ref _highBandColor, value, () => HighBandColor))
      {
        await Element.ApplyStyleAsync(_view, _elements, value.ToXml(), ServiceContracts.SubStyle.Color, false, "high");
      }
    }

    public CIMColor MediumBandColor
    {
      get
      {
        return _mediumBandColor;
      }
      set
      {
        MediumBandColorAsync(value);
      }
    }

    internal async Task MediumBandColorAsync(CIMColor value)
    {
      if (SetProperty(ref _mediumBandColor, value, () => MediumBandColor))
      {
        await Element.ApplyStyleAsync(_view, _elements, value.ToXml(), ServiceContracts.SubStyle.Color, false, "medium");
      }
    }

    public CIMColor LowBandColor
    {
      get
      {
        return _lowBandColor;
      }
      set
      {
        LowBandColorAsync(value);
      }
    }

    internal async Task LowBandColorAsync(CIMColor value)
    {
      if (SetProperty(ref _lowBandColor, value, () => LowBandColor))
      {
        await Element.ApplyStyleAsync(_view, _elements, value.ToXml(), ServiceContracts.SubStyle.Color, false, "low");
      }
    }

    public Visibility HasWarning
    {
      get
      {
        return _HasWarning; ;
      }
    }

  }
}
