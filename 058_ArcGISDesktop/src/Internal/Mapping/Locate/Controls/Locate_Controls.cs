/*
 * Three property-page parameters built on prpBase turn XML-defined settings into bindable UI state
 * and write the user's choices back into a string Value. The reverse-geocode features parameter
 * makes checkable field items from field elements and keeps a select-all flag in step with them.
 * It uses a re-entrancy flag for this and rebuilds a comma-separated Value whenever an item
 * changes. The search-within parameter does the same for domain elements, with items calling back
 * into their parent, and a toggle that stashes and restores the selection. The spatial reference
 * parameter reads a WKID from XML and builds a SpatialReference on the queued task. It lets the
 * user pick another in a coordinate system dialog and forwards the result to a
 * LocatorPropertyManager.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
  /// <summary>
  /// Value holds the comma-separated names of checked field items, and IsAllChecked reports whether
  /// every item, required or not, is checked.
  /// </summary>
  internal sealed class prpEGLReverseGeocodeFeatures : prpBase
  {
    bool m_isAllChecked = false;
    /// <summary>
    /// Set while one of IsAllChecked and Parameter_Changed is updating the other, so that neither
    /// starts the other's work again.
    /// </summary>
    bool m_calledFromCode = false;

    /// <summary>
    /// One field of the list. Value is the name written into the output, Label is the alias shown,
    /// and required items are left alone when select-all is toggled.
    /// </summary>
    internal class FeatureItem : PropertyChangedBase
    {
      bool m_isItemChecked = false;
      bool m_isRequired = false;
      internal FeatureItem(string value, string label)
        : this(value, label, false) { }

      internal FeatureItem(string value, string label, bool isItemChecked) : this(value, label, isItemChecked, false) { }

      string m_value = string.Empty;
      string m_label = string.Empty;
      internal FeatureItem(string value, string label, bool isItemChecked, bool isRequired)
      {
        Value = value;
        Label = label;
        IsItemChecked = isItemChecked;
        IsRequired = isRequired;
      }

      public string Value
      {
        get { return m_value; }
        set
        {
          SetProperty(ref m_value, value, () => Value);
        }
      }

      public string Label
      {
        get { return m_label; }
        set
        {
          SetProperty(ref m_label, value, () => Label);
        }
      }

      public bool IsItemChecked
      {
        get { return m_isItemChecked; }
        set
        {
          SetProperty(ref m_isItemChecked, value, () => IsItemChecked);
        }
      }

      public bool IsRequired
      {
        get { return m_isRequired; }
        set
        {
          SetProperty(ref m_isRequired, value, () => IsRequired);
        }
      }
    }
    List<FeatureItem> m_featureItems = new List<FeatureItem>();
    public List<FeatureItem> FeatureItems
    {
      get { return m_featureItems; }
      set
      {
        SetProperty(ref m_featureItems, value, () => FeatureItems);
      }
    }

    public bool IsAllChecked
    {
      get { return m_isAllChecked; }
      set
      {
        if (m_isAllChecked != value)
        {
          // A user toggle pushes the new state to every non-required item. Required items keep
          // their state, so unchecking all with one checked required item leaves Value as that
          // item's name. When the call comes from Parameter_Changed the flag is already set, so
          // only the stored flag changes.
          if (!m_calledFromCode)
          {
            m_calledFromCode = true;
            m_featureItems.ForEach(it =>
            {
              if (!it.IsRequired)
                it.IsItemChecked = value;
            });
            m_calledFromCode = false;
          }
          m_isAllChecked = value;
          NotifyPropertyChanged("IsAllChecked");
        }
      }
    }

    public override void SetFromXML(XElement elem, bool setValue = true)
    {
      // The base is always called with setValue true. The resulting m_value is then split on
      // commas to find which fields start out checked.
      base.SetFromXML(elem, true);
      string[] splitValues = null;

      if (!string.IsNullOrEmpty(m_value))
        splitValues = m_value.Split(',');

      var fieldElems = GetFieldElements(elem);
      if (fieldElems != null && fieldElems.Count() > 0)
      {
        foreach (var fElem in fieldElems)
        {
          var name = GetXmlAttribute(fElem, "name");
          var aliasName = GetXmlAttribute(fElem, "aliasName");
          var required = GetXmlAttribute(fElem, "required");

          string inValues = string.Empty;
          if (splitValues != null)
            inValues = splitValues.Where(it => string.Compare(it, name, true) == 0).Select(it => { return it; }).FirstOrDefault();

          bool isItemChecked = !string.IsNullOrEmpty(inValues);
          // A field counts as required unless its attribute equals "false", ignoring case. A
          // missing or empty attribute therefore makes the field required.
          m_featureItems.Add(new FeatureItem(name, aliasName, isItemChecked, (string.Compare(required, "false", true) != 0)));
        }

        // Handlers are attached only after every item exists, so building the items never rebuilds
        // Value. The weak subscription does not keep this parameter alive through its items.
        m_featureItems.ForEach(it =>
        {
          WeakEventManager<FeatureItem, PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", Parameter_Changed);
        });

        NotifyPropertyChanged("FeatureItems");
        // The field is written directly to skip the setter, which would otherwise push the state
        // back into the items.
        m_isAllChecked = m_featureItems.TrueForAll(it => it.IsItemChecked);
        NotifyPropertyChanged("IsAllChecked");
      }
    }

    /// <summary>
    /// Joins the Values of checked items in list order with commas and no spaces. For example, A
    /// and C checked with B unchecked gives "A,C", and no checked items gives an empty string.
    /// </summary>
    private string RegenerateOutputValue()
    {
      string genValue = string.Empty;
      foreach (var it in m_featureItems)
      {
        if (it.IsItemChecked)
        {
          if (!string.IsNullOrEmpty(genValue))
            genValue = genValue + ",";

          genValue = genValue + it.Value;
        }
      }
      return genValue;
    }

    void Parameter_Changed(object sender, PropertyChangedEventArgs e)
    {

      if (e.PropertyName == "IsItemChecked")
      {
        // Value is rebuilt on every item change, including each item touched during a select-all
        // toggle.
        Value = RegenerateOutputValue();
        if (m_calledFromCode)
          return;

        // Select-all is recomputed over every item. The flag makes the IsAllChecked setter record
        // the state without touching the items.
        bool allChecked = m_featureItems.TrueForAll(it => it.IsItemChecked);
        m_calledFromCode = true;
        if (allChecked)
        {
          IsAllChecked = true;
        }
        else
        {
          IsAllChecked = false;
        }
        m_calledFromCode = false;
      }
    }
  }

  #region Search Within
  /// <summary>
  /// Value and Label are fixed at construction. Setting Checked in the constructor does not call
  /// back into the parent, so loading items leaves the parent's Value as it is.
  /// </summary>
  internal class SearchWithinItem : PropertyChangedBase
  {
    private readonly prpEGLSearchWithin? _parent;
    private string _value;
    private string _label;
    private bool _checked;

    internal SearchWithinItem(prpEGLSearchWithin parent, string value, string label, bool isChecked = false)
    {
      _parent = parent;
      _value = value;
      _label = label;
      _checked = isChecked;
    }

    public string Value => _value;

    public string Label => _label;

    public bool Checked
    {
      get { return _checked; }
      set
      {
        // The parent rebuilds its Value only when the checked state actually changes. With no
        // parent there is no callback.
        if (SetProperty(ref this._checked, value, "Checked"))
        {
          _parent?.SetValue();
        }
      }
    }
  }

  internal class prpEGLSearchWithin : prpBase
  {
    private bool _useSearchWithin = false;
    /// <summary>
    /// Holds the value stashed when search-within is turned off, and it is restored when the option
    /// is turned on again.
    /// </summary>
    private string _selectedFeatures = string.Empty;
    private readonly object _itemsLock = new();
    private readonly ObservableCollection<SearchWithinItem> _items = new();
    public prpEGLSearchWithin()
    {
      // Lets WPF bindings read the items while they are changed under _itemsLock, which
      // GetStringVal and UncheckAll also take.
      BindingOperations.EnableCollectionSynchronization(_items, _itemsLock);
    }
    public ObservableCollection<SearchWithinItem> Items => _items;

    public bool UseSearchWithin
    {
      set
      {
        if (value)
        {
          // Each uncheck rewrites Value through the item callback, so the stash is restored into
          // m_value only afterwards. SetSelectedFeatures then re-checks the matches, so a stash of
          // "A,C" ends with A and C checked and Value "A,C".
          UncheckAll();
          m_value = _selectedFeatures;

        }
        else
        {
          // The value is stashed before unchecking, because unchecking rewrites it. Afterwards,
          // the empty m_value splits to a single empty entry, which checks nothing unless an
          // item's Value is empty.
          _selectedFeatures = m_value;
          UncheckAll();
          m_value = string.Empty; // clear it out
        }
        SetSelectedFeatures();
        SetProperty(ref this._useSearchWithin, value, "UseSearchWithin");
        // Raised by hand because m_value was written directly rather than through Value.
        NotifyPropertyChanged("Value");
        NotifyPropertyChanged("IsModified");
      }
      get
      {
        return _useSearchWithin;
      }
    }

    public override void SetFromXML(XElement elem, bool setValue = true)
    {
      if (elem == null)
        return;
      base.SetFromXML(elem, setValue);

      var domainElems = GetDomainElements(elem);
      if (domainElems == null)
        return;
      string[] splitValues = [];
      if (!string.IsNullOrEmpty(m_value))
        splitValues = m_value.Split(',');
      foreach (var dElem in domainElems)
      {
        var itemValue = GetXmlAttribute(dElem, "value");
        var itemLabel = GetXmlAttribute(dElem, "label");
        // Unlike the features parameter, matching here is exact and case-sensitive.
        bool isChecked = splitValues.Count() > 0 && splitValues.Contains(itemValue);
        _items.Add(new SearchWithinItem(this, itemValue, itemLabel, isChecked));
      }

      // The field is set directly so that the setter's stash and uncheck logic does not run while
      // loading.
      if (_items.Any(s => s.Checked == true)) // any match means checked
        _useSearchWithin = true;
      else
        _useSearchWithin = false;
      NotifyPropertyChanged("UseSearchWithin");
    }

    internal void SetValue()
    {
      Value = GetStringVal();
    }

    private string GetStringVal()
    {
      string genValue = string.Empty;
      // Monitor locks are re-entrant, so this lock does not block when it is reached from an item
      // callback inside UncheckAll on the same thread.
      lock (_itemsLock)
      {
        foreach (var it in _items)
        {
          if (it.Checked)
          {
            if (!string.IsNullOrEmpty(genValue))
              genValue += ",";
            genValue += it.Value;
          }
        }
      }
      return genValue;
    }
    /// <summary>
    /// This unchecks all the checked items
    /// </summary>
    private void UncheckAll()
    {
      lock (_itemsLock)
      {
        foreach (var item in _items)
        {
          item.Checked = false;
        }
      }
    }

    /// <summary>
    /// This checks the items in _items that are selected
    /// </summary>
    private void SetSelectedFeatures()
    {
      var splitValues = m_value.Split(',');
      foreach (var item in _items)
      {
        if (splitValues.Contains(item.Value))
          item.Checked = true;
      }
    }
  }
  #endregion Search Within
  /// <summary>
  /// Value shows the spatial reference's name, while the XML stores its WKID.
  /// </summary>
  internal sealed class prpEGLSpatialReference : prpBase
  {
    private LocatorCoordinateSystemViewModel _coordinateSystemVM = null;
    private LocatorPropertyManager _locatorPropertiesManager = null;
    private RelayCommand _spatialReferenceCommand = null;
    private SpatialReference _srValue = null;

    /// <summary>
    /// With no manager, loaded references are not forwarded and the picker handler returns before
    /// showing a dialog.
    /// </summary>
    public prpEGLSpatialReference(LocatorPropertyManager lpManager) : base()
    {
      if (lpManager is not null)
        _locatorPropertiesManager = lpManager;
    }

    public ArcGIS.Core.Geometry.SpatialReference SpatialReferenceValue
    {
      set
      {
        // Value follows the reference's name only when the reference changes, and a null reference
        // gives an empty string.
        if (SetProperty(ref _srValue, value, "SpatialReferenceValue"))
        {
          Value = _srValue?.Name ?? string.Empty;
        }
      }
      get { return _srValue; }
    }

    public System.Windows.Input.ICommand SpatialReferenceCommand
    {
      get
      {
        // Created on first use and reused after that.
        return _spatialReferenceCommand ?? (_spatialReferenceCommand =
            new RelayCommand(async () => await SpatialReference_Handler(), true));
      }
    }

    public override void SetFromXML(XElement elem, bool setValue = true)
    {
      // The base is told not to set the value because this method sets it itself. Numeric text
      // such as "4326" is resolved to a reference, and any other text becomes both InitialValue
      // and Value as it is.
      base.SetFromXML(elem, false);
      var wkidVal = GetXmlAttribute(elem, "value");

      if (!string.IsNullOrEmpty(wkidVal) && int.TryParse(wkidVal, out int wkid))
      {
        InitializeSRFromWKID(wkid);
        return;
      }
      InitialValue = wkidVal;
      Value = wkidVal;
    }

    public override XElement ToXML()
    {
      // No element is produced until a reference has been resolved.
      if (_srValue is null)
        return null;
      var wkid = _srValue.Wkid;

      return new XElement("property",
        new XAttribute("ref", Ref ?? string.Empty),
        new XAttribute("value", wkid), string.Empty);
    }
    private void InitializeSRFromWKID(int wkid)
    {
      // Negative WKIDs are ignored, while zero is still tried.
      if (wkid < 0)
        return;

      // Builds the reference on the queued task and blocks on Result until it is done. Any
      // exception from the builder becomes null, which leaves the state unchanged.
      var sr = QueuedTask.Run(() =>
      {
        try
        {
          return SpatialReferenceBuilder.CreateSpatialReference(wkid);
        }
        catch (Exception)
        {
          return null;
        }
      }).Result;
      if (sr is not null)
      {
        SpatialReferenceValue = sr;
        // Aligns InitialValue with the name that was just placed in Value.
        InitialValue = _srValue?.Name ?? string.Empty;
        var fpn = _locatorPropertiesManager?.FindProviderName;
        // The returned task is not awaited here.
        _locatorPropertiesManager?.SetFindProviderSpatialReference(fpn, sr);
      }
    }
    private async System.Threading.Tasks.Task SpatialReference_Handler()
    {
      // setup the customizations in properties for the picker dialog
      var prop = new CoordinateSystemPickerProperties();
      prop.ShowVcs = true;
      prop.ShowAllVCSForGlobalScene = true; // Allow GEO VCS in 3D
      prop.ShowAllHorizontalCSForGlobalScene = true; //Allow projected HCS in 3D
      // Providers tied to the map are set only when a map view is active.
      if (MappingModule.ActiveMapViewInternal != null)
      {
        prop.MapViewingMode = MappingModule.ActiveMapViewInternal.MapViewingMode;
        prop.UserFilterProvider = new Desktop.Internal.Mapping.CommonControls.CoordinateSystem.CoordinateSystemFilterProvider(MappingModule.ActiveMapViewInternal.Map?.URI);
        prop.CustomProjectionCoordinateSystemProvider = new Desktop.Internal.Mapping.CommonControls.CoordinateSystem.CoordinateSystemCustomProjectionProvider(MappingModule.ActiveMapViewInternal.Map?.URI);
      }

      // Needed to access the locator settings
      if (_locatorPropertiesManager is null)
        return;

      // get some useful locator items
      var lp = _locatorPropertiesManager.LocatorProperties;
      if (lp is null)
        return;
      var fpName = _locatorPropertiesManager.FindProviderName;
      // set SR in the properties (getting the existing value)
      SpatialReference currentSR = _srValue;
      // Falls back to the reference the manager stores for the current find provider. If there is
      // still none, no dialog is shown.
      if (currentSR is null)
      {
        var currentSRinfo = await _locatorPropertiesManager.GetFindProviderSpatialReference(fpName);
        currentSR = currentSRinfo?.GetSpatialReference();
      }
      if (currentSR is null)
        return;
      prop.SetSpatialReference(currentSR);

      // allow the user to define custom coordinate systems
      var userdefcs = await _locatorPropertiesManager?.GetFindProviderSpatialReferenceInfos();
      prop.UserDefinedCoordinateSystemsProvider = new Desktop.Internal.Mapping.PropertyPages.LocatorCoordinateSystemProvider(userdefcs, "Locator");
      _coordinateSystemVM = new LocatorCoordinateSystemViewModel(prop, lp, currentSR);
      // initialize the coordinate system properties so that the reset button make work
      _coordinateSystemVM.Init();
      // turn on the coordinate system dialog
      DialogManager.ShowDialog(_coordinateSystemVM, null);
      // DialogResult is nullable, so both null and false count as a cancel.
      if (_coordinateSystemVM.DialogResult != true)
        return;
      // The coordinate system dialog returns a spatial reference
      var sr = await _coordinateSystemVM.CoordinatePickerProps.GetSpatialReference();
      // Nothing happens when the picker returns nothing or the same reference, so the manager is
      // not updated needlessly.
      if (sr is null || (_srValue is not null && _srValue.IsEqual(sr)))
        return;
      // Also updates Value with the new name before the manager is told.
      SpatialReferenceValue = sr;
      // Send this input sr to the Locator Property Manager
      await _locatorPropertiesManager.SetFindProviderSpatialReference(fpName, sr);
    }
  }
}
