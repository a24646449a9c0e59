/*
 * Backs a layout panel that edits the obstacle settings of the selected profile frame parts: which
 * obstacles show, the ground display and marker location options, the obstacle layer name, symbol
 * substitution and the point or polygon obstacle symbols. Create builds one command per symbol
 * button, and each command makes a symbol part the layout's active sub-element; Dispose
 * disconnects them. Query loads current values from the selected elements into fields and raises
 * notifications. It decides from the polygon symbol whether the obstacles are points, then derives
 * which checkboxes and substitute groups are enabled. Property setters push edits back through
 * Commit, which re-queries after a failure so the panel matches the elements again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The base class drives the life cycle through the Create, Query and Dispose overrides. The
  /// command properties stay null until Create has run.
  /// </summary>
  internal class ProfileFrameObstaclePanelVM : ElementPartPanelVMBase, System.ComponentModel.IDataErrorInfo
  {
    /// <summary>
    /// Set in Query to true when no polygon obstacle symbol was found. It selects which option
    /// group and which substitute symbol group apply.
    /// </summary>
    bool _hasPointObstacles;
    bool _hasShadowObstaclesCalculated;
    bool _hasPointSubstituteSymbol;
    bool _hasPolySubstituteSymbol;
    /// <summary>
    /// Calculation option read from the first selected profile frame in Query, and compared by
    /// UpdateCheckBox against "All", "Penetrating" and "Shadow". It keeps its last value, initially
    /// "All", when the first selected element is not a ProfileFrame.
    /// </summary>
    string _ObstacleCalculationMethod = @"All";
    bool _enablePenetratingCheckbox = true;
    bool _enableShadowCheckbox = true;
    /// <summary>
    /// Null until Query reads a value, or when InitialValue returns its empty default. The public
    /// setters ignore null, so only Query can leave these null.
    /// </summary>
    bool? _showPenetrating;
    bool? _showOnlyShadowingObstacles;
    /// <summary>
    /// -1 means no list item is selected until Query maps the model value through the matching
    /// EnumList.
    /// </summary>
    int _groundDisplayOptionIndex = -1;
    int _markerLocationIndex = -1;
    int _symbolSubstitutionTypeIndex = -1;
    string _ObstacleLayerName;
    /// <summary>
    /// Each command only selects a sub-element part for one symbol; all ten pass true as the second
    /// argument.
    /// </summary>
    internal override void Create()
    {
      this.PointObstacleBaseSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointObstacleBaseSymbol();
      }, true);
      this.PointObstacleHeightSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointObstacleHeightSymbol();
      }, true);
      this.PointObstacleMarkerSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointObstacleMarkerSymbol();
      }, true);
      this.PointObstacleTextSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointObstacleTextSymbol();
      }, true);
      this.ObstacleSymbolCmd = new RelayCommand(() =>
      {
        OnPolyObstacleSymbol();
      }, true);
      
      this.PointSubstituteObstacleBaseSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointSubstituteObstacleBaseSymbol();
      }, true);
      this.PointSubstituteObstacleHeightSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointSubstituteObstacleHeightSymbol();
      }, true);
      this.PointSubstituteObstacleMarkerSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointSubstituteObstacleMarkerSymbol();
      }, true);
      this.PointSubstituteObstacleTextSymbolCmd = new RelayCommand(() =>
      {
        this.OnPointSubstituteObstacleTextSymbol();
      }, true);
      this.SubstituteObstacleSymbolCmd = new RelayCommand(() =>
      {
        OnPolySubstituteObstacleSymbol();
      }, true);
    }

    public bool IsLicensed => LicenseUtil.IsLicensed(LicenseCode.airport, LicenseCode.aviationcharting);

    /// <summary>
    /// Disconnects and clears each of the ten commands built in Create. The null checks make a
    /// second call skip commands that were already released.
    /// </summary>
    internal override void Dispose()
    {
      if (this.ObstacleSymbolCmd != null)
      {
        this.ObstacleSymbolCmd.Disconnect();
        this.ObstacleSymbolCmd = null;
      }
      if (this.PointObstacleBaseSymbolCmd != null)
      {
        this.PointObstacleBaseSymbolCmd.Disconnect();
        this.PointObstacleBaseSymbolCmd = null;
      }
      if (this.PointObstacleHeightSymbolCmd != null)
      {
        this.PointObstacleHeightSymbolCmd.Disconnect();
        this.PointObstacleHeightSymbolCmd = null;
      }
      if (this.PointObstacleMarkerSymbolCmd != null)
      {
        this.PointObstacleMarkerSymbolCmd.Disconnect();
        this.PointObstacleMarkerSymbolCmd = null;
      }
      if (this.PointObstacleTextSymbolCmd != null)
      {
        this.PointObstacleTextSymbolCmd.Disconnect();
        this.PointObstacleTextSymbolCmd = null;
      }
      if (this.SubstituteObstacleSymbolCmd != null)
      {
        this.SubstituteObstacleSymbolCmd.Disconnect();
        this.SubstituteObstacleSymbolCmd = null;
      }
      if (this.PointSubstituteObstacleBaseSymbolCmd != null)
      {
        this.PointSubstituteObstacleBaseSymbolCmd.Disconnect();
        this.PointSubstituteObstacleBaseSymbolCmd = null;
      }
      if (this.PointSubstituteObstacleHeightSymbolCmd != null)
      {
        this.PointSubstituteObstacleHeightSymbolCmd.Disconnect();
        this.PointSubstituteObstacleHeightSymbolCmd = null;
      }
      if (this.PointSubstituteObstacleMarkerSymbolCmd != null)
      {
        this.PointSubstituteObstacleMarkerSymbolCmd.Disconnect();
        this.PointSubstituteObstacleMarkerSymbolCmd = null;
      }
      if (this.PointSubstituteObstacleTextSymbolCmd != null)
      {
        this.PointSubstituteObstacleTextSymbolCmd.Disconnect();
        this.PointSubstituteObstacleTextSymbolCmd = null;
      }
    }

    /// <summary>
    /// Null when the container is not a Layout or has no selected parts list. Otherwise it holds
    /// only the selected parts that are CIMProfileObstacle.
    /// </summary>
    protected override object[] SelectedParts => (_container as Layout)?.SelectedElementParts?.OfType<CIMProfileObstacle>()?.ToArray();

    internal override string Caption => Properties.Resources.SEProfileObstacle;

    /// <summary>
    /// Appends the token from ElementPart.GetToken(null) to a part name, so each style query in
    /// Query addresses the name plus that token.
    /// </summary>
    private string SubElement(string subElement) => subElement + ElementPart.GetToken(null);

    /// <summary>
    /// Does nothing when no elements are selected. Only ShowPenetrating is refreshed when there is
    /// no view; everything else, including base.Query, needs _view.
    /// </summary>
    internal override async Task Query()
    {
      if (_elements != null && _elements.Length >= 1)
      {        
        // Assigned to the field rather than the property, so loading a value does not commit it
        // back.
        _showPenetrating = InitialValue(@"ShowPenetrating", new bool?());
        NotifyPropertyChanged(() => ShowPenetrating);

        if (_view != null)
        {
          // Must be read before IsShadowedAsync and GetObstacleCalculationOption below, which both
          // take this name.
          _ObstacleLayerName = InitialValue<string>(@"ObstacleLayerName", string.Empty);
          NotifyPropertyChanged(() => ObstacleLayerName);

          ProfileObstacleSymbolSubstitutionType symbolSubstitutionType = InitialValue<ProfileObstacleSymbolSubstitutionType>(@"SymbolSubstitutionType", ProfileObstacleSymbolSubstitutionType.NoSubstitution);
          // The index has to be set before UpdateSubstitute runs at the end, because that method
          // maps the index back to the enum.
          _symbolSubstitutionTypeIndex = GetSymbolSubstitutionTypeIndex(symbolSubstitutionType);
          NotifyPropertyChanged(() => SymbolSubstitutionTypeIndex);
          // Each query returns an object, and anything that is not a CIMSymbolReference is stored
          // as null. The two text-symbol queries pass true as the fourth argument where the others
          // pass false.
          var result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"polyobstaclesymbol"));
          this.PolyObstacleSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PolyObstacleSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"pointobstaclebasesymbol"));
          this.PointObstacleBaseSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointObstacleBaseSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"pointobstacleheightsymbol"));
          this.PointObstacleHeightSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointObstacleHeightSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"pointobstaclemarkersymbol"));
          this.PointObstacleMarkerSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointObstacleMarkerSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, true, SubElement(@"pointobstacletextsymbol"));
          this.PointObstacleTextSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointObstacleTextSymbol);

          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"polysubstituteobstaclesymbol"));
          this.PolySubstituteObstacleSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PolySubstituteObstacleSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"pointsubstituteobstaclebasesymbol"));
          this.PointSubstituteObstacleBaseSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointSubstituteObstacleBaseSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"pointsubstituteobstacleheightsymbol"));
          this.PointSubstituteObstacleHeightSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointSubstituteObstacleHeightSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, false, SubElement(@"pointsubstituteobstaclemarkersymbol"));
          this.PointSubstituteObstacleMarkerSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointSubstituteObstacleMarkerSymbol);
          result = await Element.QueryStyleAsObjectAsync(_view, _elements, SubStyle.All, true, SubElement(@"pointsubstituteobstacletextsymbol"));
          this.PointSubstituteObstacleTextSymbol = result as CIMSymbolReference;
          NotifyPropertyChanged(() => PointSubstituteObstacleTextSymbol);
          
          // A null polygon symbol marks the obstacles as points, whether nothing came back or a
          // different type did. For example, if only point symbols resolve, this is true: the
          // ground display option is skipped and marker location and shadow options are read
          // instead.
          this.HasPointObstacles = this.PolyObstacleSymbol == null;
          NotifyPropertyChanged(() => HasPointObstacles);

          // The two branches exclude each other, so the option index of the group not shown keeps
          // its previous value.
          if (!this.HasPointObstacles)
          {
            ProfileObstacleGroundDisplayOption groundDisplayOption = InitialValue<ProfileObstacleGroundDisplayOption>(@"GroundDisplayOption", default(ProfileObstacleGroundDisplayOption));
            _groundDisplayOptionIndex = GetDisplayOptionIndex(groundDisplayOption);
            NotifyPropertyChanged(() => GroundDisplayOptionIndex);
          }
          if (this.HasPointObstacles)
          {
            ProfileObstacleMarkerLocation locationindex = InitialValue<ProfileObstacleMarkerLocation>(@"MarkerLocation", default(ProfileObstacleMarkerLocation));
            _markerLocationIndex = GetMarkerLocationIndex(locationindex);
            NotifyPropertyChanged(() => MarkerLocationIndex);
            _showOnlyShadowingObstacles = InitialValue(@"ShowOnlyShadowingObstacles", new bool?());
            NotifyPropertyChanged(() => ShowOnlyShadowingObstacles);
          }

          // Only the first selected element decides the shadow state and the calculation method.
          if (_elements.FirstOrDefault() is ProfileFrame profile)
          {
            HasShadowObstaclesCalculated = await profile.IsShadowedAsync(_ObstacleLayerName);
            NotifyPropertyChanged(() => (HasShadowObstaclesCalculated));
            _ObstacleCalculationMethod = await profile.GetObstacleCalculationOption(_ObstacleLayerName);
          }

          // Must follow the reads of HasPointObstacles and the calculation method, because both
          // helpers derive their results from them. UpdateCheckBox may assign ShowPenetrating or
          // ShowOnlyShadowingObstacles through their setters, which commits those values during
          // loading.
          UpdateCheckBox();
          UpdateSubstitute();

          await base.Query();
        }
      }
    }

    /// <summary>
    /// Shows the point substitute group or the polygon one, never both. For example, any type other
    /// than NoSubstitution with point obstacles sets only _hasPointSubstituteSymbol. The fields are
    /// written directly and notified by hand, which bypasses the setters.
    /// </summary>
    void UpdateSubstitute()
    {
      var substitutionType = GetSymbolSubstitutionType(_symbolSubstitutionTypeIndex);
      _hasPointSubstituteSymbol = substitutionType != ProfileObstacleSymbolSubstitutionType.NoSubstitution && this.HasPointObstacles;
      _hasPolySubstituteSymbol = substitutionType != ProfileObstacleSymbolSubstitutionType.NoSubstitution && !this.HasPointObstacles;
      this.NotifyPropertyChanged(() => HasPointSubstituteSymbol);
      this.NotifyPropertyChanged(() => HasPolySubstituteSymbol);
    }

    /// <summary>
    /// Derives checkbox states from the calculation method and the shadow flag. For example,
    /// "Penetrating" disables the penetrating checkbox and sets it true, but leaves the shadow
    /// checkbox enabled; "All" leaves both enabled unless only shadowing obstacles are shown.
    /// </summary>
    void UpdateCheckBox()
    {
      _enablePenetratingCheckbox = _ObstacleCalculationMethod == @"All";
      // Showing only shadowing obstacles forces penetrating on and locks its checkbox, whatever
      // the calculation method is.
      if (_showOnlyShadowingObstacles.HasValue && _showOnlyShadowingObstacles.Value)
      {
        _enablePenetratingCheckbox = false;
        ShowPenetrating = true;
      }
      if (_ObstacleCalculationMethod == @"Penetrating")
      {
        ShowPenetrating = true;
      }
      _enableShadowCheckbox = _ObstacleCalculationMethod != @"Shadow";
      if (_ObstacleCalculationMethod == @"Shadow")
      {
        // The setter runs UpdateCheckBox again when this value changes, and on that pass the flag
        // is already true, so penetrating is also forced on. With "Shadow", the result is both
        // checkboxes disabled and both values true.
        ShowOnlyShadowingObstacles = true;
      }
      NotifyPropertyChanged(() => EnablePenetratingCheckbox);
      NotifyPropertyChanged(() => EnableShadowCheckbox);
    }
    #region public data member

    public bool HasPointObstacles
    {
      get { return _hasPointObstacles; }
      set
      {
        SetProperty(ref _hasPointObstacles, value, () => HasPointObstacles);
      }
    }

    public bool HasShadowObstaclesCalculated
    {
      get { return _hasShadowObstaclesCalculated; }
      set
      {
        SetProperty(ref _hasShadowObstaclesCalculated, value, () => HasShadowObstaclesCalculated);
      }
    }

    public bool HasPointSubstituteSymbol
    {
      get { return _hasPointSubstituteSymbol; }
      set
      {
        SetProperty(ref _hasPointSubstituteSymbol, value, () => HasPointSubstituteSymbol);
      }
    }

    public bool HasPolySubstituteSymbol
    {
      get { return _hasPolySubstituteSymbol; }
      set
      {
        SetProperty(ref _hasPolySubstituteSymbol, value, () => HasPolySubstituteSymbol);
      }
    }

    public bool EnablePenetratingCheckbox
    {
      get { return _enablePenetratingCheckbox; }
      set
      {
        SetProperty(ref _enablePenetratingCheckbox, value, () => EnablePenetratingCheckbox);
      }
    }

    public bool EnableShadowCheckbox
    {
      get { return _enableShadowCheckbox; }
      set
      {
        SetProperty(ref _enableShadowCheckbox, value, () => EnableShadowCheckbox);
      }
    }

    /// <summary>
    /// A null value is ignored and the field keeps its old value. A real value is committed only
    /// when SetProperty reports a change.
    /// </summary>
    public bool? ShowPenetrating
    {
      get { return _showPenetrating; }
      set
      {
        if (value.HasValue && SetProperty(ref _showPenetrating, value, () => ShowPenetrating))
        {
          Commit(@"ShowPenetrating", value.Value);
        }
      }
    }

    public bool? ShowOnlyShadowingObstacles
    {
      get { return _showOnlyShadowingObstacles; }
      set
      {
        // After committing, the checkbox states are recomputed, because this value can lock the
        // penetrating option.
        if (value.HasValue && SetProperty(ref _showOnlyShadowingObstacles, value, () => ShowOnlyShadowingObstacles))
        {
          Commit(@"ShowOnlyShadowingObstacles", value.Value);
          UpdateCheckBox();
        }
      }
    }

    public int GroundDisplayOptionIndex
    {
      get { return _groundDisplayOptionIndex; }
      set
      {
        // The list index is translated back to the enum through the shared EnumList before it is
        // committed.
        if (SetProperty(ref _groundDisplayOptionIndex, value, () => GroundDisplayOptionIndex))
        {
          ProfileObstacleGroundDisplayOption groundDisplayOption = GetDisplayOption(_groundDisplayOptionIndex);
          Commit(@"GroundDisplayOption", groundDisplayOption);
        }
      }
    }

    public int MarkerLocationIndex
    {
      get { return _markerLocationIndex; }
      set
      {
        if (SetProperty(ref _markerLocationIndex, value, () => MarkerLocationIndex))
        {
          ProfileObstacleMarkerLocation markerLocation = GetMarkerLocation(_markerLocationIndex);
          Commit(@"MarkerLocation", markerLocation);
        }
      }
    }

    /// <summary>
    /// Changing the substitution type also refreshes which substitute symbol group is shown.
    /// </summary>
    public int SymbolSubstitutionTypeIndex
    {
      get { return _symbolSubstitutionTypeIndex; }
      set
      {
        if (SetProperty(ref _symbolSubstitutionTypeIndex, value, () => SymbolSubstitutionTypeIndex))
        {
          ProfileObstacleSymbolSubstitutionType symbolSubstitutionType = GetSymbolSubstitutionType(_symbolSubstitutionTypeIndex);
          Commit(@"SymbolSubstitutionType", symbolSubstitutionType);
          UpdateSubstitute();
        }
      }
    }

    /// <summary>
    /// Shared list from ProfileFrameEnumItems. The index properties hold positions in this list,
    /// and the helpers below translate between position and enum value in both directions.
    /// </summary>
    public EnumList<ProfileObstacleGroundDisplayOption> ProfileObstacleGroundDisplayOptionEnums => ProfileFrameEnumItems._obstacleGroundDisplayEnums;

    private int GetDisplayOptionIndex(ProfileObstacleGroundDisplayOption pos)
    {
      return this.ProfileObstacleGroundDisplayOptionEnums.Index(pos);
    }

    private ProfileObstacleGroundDisplayOption GetDisplayOption(int displayOptionIndex)
    {
      return this.ProfileObstacleGroundDisplayOptionEnums.Value(displayOptionIndex);
    }


    public EnumList<ProfileObstacleMarkerLocation> ProfileObstacleMarkerLocationEnums => ProfileFrameEnumItems._obstacleMarkerLocationEnums;

    private int GetMarkerLocationIndex(ProfileObstacleMarkerLocation pos)
    {
      return this.ProfileObstacleMarkerLocationEnums.Index(pos);
    }

    private ProfileObstacleMarkerLocation GetMarkerLocation(int MarkerLocationIndex)
    {
      return this.ProfileObstacleMarkerLocationEnums.Value(MarkerLocationIndex);
    }

    public EnumList<ProfileObstacleSymbolSubstitutionType> ProfileObstacleSymbolSubstitutionTypeEnums => ProfileFrameEnumItems._obstacleSymbolSubstitutionTypeEnums;

    private int GetSymbolSubstitutionTypeIndex(ProfileObstacleSymbolSubstitutionType pos)
    {
      return this.ProfileObstacleSymbolSubstitutionTypeEnums.Index(pos);
    }

    private ProfileObstacleSymbolSubstitutionType GetSymbolSubstitutionType(int SymbolSubstitutionIndex)
    {
      return this.ProfileObstacleSymbolSubstitutionTypeEnums.Value(SymbolSubstitutionIndex);
    }

    public string ObstacleLayerName
    {
      get { return _ObstacleLayerName; }
      set
      {
        // Null or empty names are stored and notified but never committed, so clearing the name
        // leaves the elements' layer unchanged.
        if (SetProperty(ref _ObstacleLayerName, value, () => ObstacleLayerName) && !string.IsNullOrEmpty(_ObstacleLayerName))
        {
          Commit(@"ObstacleLayerName", value);
        }
      }
    }

    /// <summary>
    /// These symbol auto-properties raise no notification of their own; Query calls
    /// NotifyPropertyChanged after setting each one.
    /// </summary>
    public CIMSymbolReference PolyObstacleSymbol { get; set; }

    public RelayCommand ObstacleSymbolCmd { get; private set; }

    internal void OnPolyObstacleSymbol()
    {
      // Uses the prefix search in SelectSubElement with the bare part name, without the token.
      SelectSubElement(@"polyobstaclesymbol");
    }

    public CIMSymbolReference PointObstacleBaseSymbol { get; set; }

    public RelayCommand PointObstacleBaseSymbolCmd { get; private set; }

    internal void OnPointObstacleBaseSymbol()
    {
      SelectSubElement(@"pointobstaclebasesymbol");
    }
    public CIMSymbolReference PointObstacleHeightSymbol { get; set; }

    public RelayCommand PointObstacleHeightSymbolCmd { get; private set; }

    internal void OnPointObstacleHeightSymbol()
    {
      SelectSubElement(@"pointobstacleheightsymbol");
    }

    public CIMSymbolReference PointObstacleMarkerSymbol { get; set; }

    public RelayCommand PointObstacleMarkerSymbolCmd { get; private set; }

    /// <summary>
    /// Unlike most handlers, marker symbols go through SymbolButton with the token appended and
    /// StyleItemType.PointSymbol, instead of the prefix search in SelectSubElement.
    /// </summary>
    internal void OnPointObstacleMarkerSymbol()
    {
      SymbolButton.SelectSubElement(@"pointobstaclemarkersymbol" + ElementPart.GetToken(null), StyleItemType.PointSymbol);
    }

    public CIMSymbolReference PointObstacleTextSymbol { get; set; }

    public RelayCommand PointObstacleTextSymbolCmd { get; private set; }

    internal void OnPointObstacleTextSymbol()
    {
      SelectSubElement(@"pointobstacletextsymbol");
    }

    public CIMSymbolReference PolySubstituteObstacleSymbol { get; set; }

    public RelayCommand SubstituteObstacleSymbolCmd { get; private set; }

    internal void OnPolySubstituteObstacleSymbol()
    {
      SelectSubElement(@"polysubstituteobstaclesymbol");
    }

    public CIMSymbolReference PointSubstituteObstacleBaseSymbol { get; set; }

    public RelayCommand PointSubstituteObstacleBaseSymbolCmd { get; private set; }

    internal void OnPointSubstituteObstacleBaseSymbol()
    {
      SelectSubElement(@"pointsubstituteobstaclebasesymbol");
    }
    public CIMSymbolReference PointSubstituteObstacleHeightSymbol { get; set; }

    public RelayCommand PointSubstituteObstacleHeightSymbolCmd { get; private set; }

    internal void OnPointSubstituteObstacleHeightSymbol()
    {
      SelectSubElement(@"pointsubstituteobstacleheightsymbol");
    }

    public CIMSymbolReference PointSubstituteObstacleMarkerSymbol { get; set; }

    public RelayCommand PointSubstituteObstacleMarkerSymbolCmd { get; private set; }

    internal void OnPointSubstituteObstacleMarkerSymbol()
    {
      // Same route as OnPointObstacleMarkerSymbol, applied to the substitute marker symbol.
      SymbolButton.SelectSubElement(@"pointsubstituteobstaclemarkersymbol" + ElementPart.GetToken(null), StyleItemType.PointSymbol);
    }

    public CIMSymbolReference PointSubstituteObstacleTextSymbol { get; set; }

    public RelayCommand PointSubstituteObstacleTextSymbolCmd { get; private set; }

    internal void OnPointSubstituteObstacleTextSymbol()
    {
      SelectSubElement(@"pointsubstituteobstacletextsymbol");
    }

    /// <summary>
    /// Fire-and-forget wrapper so property setters can commit without awaiting; failures are
    /// reported to the user from CommitAsync.
    /// </summary>
    private async void Commit<T>(string propName, T value)
    {
      await CommitAsync(propName, value);
    }
    // update obstacle
    private async Task CommitAsync<T>(string propName, T value)
    {
      try
      {
        WriteValue(propName, value);
        await base.CommitAsync(Properties.Resources.OperationUpdateProfileFrameObstacle, false);
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Caption);
        try { await Query(); } catch (Exception) { }
      }
    }
    #endregion
    /// <summary>
    /// Makes the first listed layout sub-element whose Part starts with the token the active one.
    /// It returns early when the module has no sub-element list.
    /// </summary>
    internal static void SelectSubElement(string token)
    {
      if (ArcGIS.Desktop.Layouts.LayoutsModule.SubElements == null)
        return;
      ArcGIS.Desktop.Layouts.SubElement subElement = null;
      foreach (ArcGIS.Desktop.Layouts.SubElement subElement1 in ArcGIS.Desktop.Layouts.LayoutsModule.SubElements)
      {
        // Comparing token.Length characters matches any Part that begins with token, even if more
        // characters follow. A Part shorter than token never matches, and the loop stops at the
        // first match.
        if (string.Compare(token, 0, subElement1.Part, 0, token.Length) == 0)
        {
          subElement = subElement1;
          break;
        }
      }
      // When nothing matches, the active sub-element is left unchanged.
      if (subElement == null)
        return;
      ArcGIS.Desktop.Layouts.LayoutsModule.SubElement = subElement;
    }
  }
}
