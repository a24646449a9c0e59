/*
 * Builds the view-model pieces of a display-properties panel. Static tables sort parameter names
 * into display groups, list names of parameters or groups to exclude, and give each group's
 * starting expansion state. MCSParameter holds one parameter's type, coded values, selection and
 * dates, and checks float input through IDataErrorInfo; its ListItem entries write their checked
 * codes back into it. MCSParameterGroup holds sub-parameters, refreshes them from a JSON array and
 * attaches or detaches a change handler, while MCSDisplayGroup holds top-level parameters and
 * groups and saves every sibling group's expansion state to user settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;
using System.ComponentModel;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using System.IO.Compression;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Maritime.Properties;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal class DisplayParameterConstants
  {
    public DisplayParameterConstants() { }

    public enum DisplayGroups { DepthContours, DepthInformation, DataExtents, DisplayOptions, Symbology, DateDependency, DisplayText, AdvancedOptions }

    /// <summary>
    /// Maps each of the eight display groups to the parameter names it shows, in the listed order.
    /// </summary>
    public static Dictionary<DisplayGroups, List<string>> DisplayGroupToParameters =
        new Dictionary<DisplayGroups, List<string>>
        {
          {DisplayGroups.DepthContours, new List<string> {
          "ShallowContour", "DeepContour", "SafetyContour", "SafetyDepth" } },

          {DisplayGroups.DepthInformation, new List<string>
                              {   "LabelContours", "LabelSafetyContours", "DisplaySafeSoundings",
                                  "TwoDepthShades", "DisplayDepthUnits"
          }},

          {DisplayGroups.DataExtents, new List<string>
                               {"DisplayFrames", "DisplayFrameText", "DisplayFrameTextPlacement" }},

          {DisplayGroups.DisplayOptions, new List<string>
                                 {"IntendedUsage", "DisplayCategory", "DisplayAIOFeatures",
                                  "DisplayLightSectors", "HonorScamin", "CompassRose",  "IsolatedDangers",
                                  "DisplayBathymetricIENC"} },

          {DisplayGroups.Symbology, new List<string> { "ColorScheme", "AreaSymbolizationType", "PointSymbolizationType"} },
          {DisplayGroups.DateDependency, new List<string> { "DateDependencySymbols", "DateDependencyRange"} },

          {DisplayGroups.DisplayText, new List<string> { "TextGroups", "DisplayNOBJNM",  "RemoveDuplicateText"}},

          {DisplayGroups.AdvancedOptions, new List<string> { "AttDesc", "MovingCentroid", "IsolatedDangersOff",
          "OptionalDeepSoundings", "TextHalo", "DatasetDisplayRange", "PointSymbolSize", "LineSymbolSize", "AreaSymbolSize", "TextSize"
        }}
        };

    /// <summary>
    /// Matched exactly and case-sensitively, since the HashSet uses the default string comparer.
    /// </summary>
    public static HashSet<string> ExcludeParametersOrGroup = new HashSet<string>
                {"ViewOverGroups", "ViewOverGroups_HMI_Example", "ViewOverGroups_HMI_Example_Expanded",
                 "ViewOverGroups_AML_Sample","ViewOverGroups_Sample1",
                "ViewOverGroups_Sample2","ViewOverGroups_Sample3","ViewOverGroups_Sample4"};

    /// <summary>
    /// Only DepthContours begins expanded; every other group starts collapsed.
    /// </summary>
    public static Dictionary<DisplayGroups, bool> DisplayGroupsToDefaultExpansionStates =
        new Dictionary<DisplayGroups, bool>
        {
          {DisplayGroups.DepthContours, true },
          {DisplayGroups.DepthInformation, false },
          {DisplayGroups.DataExtents, false },
          {DisplayGroups.DisplayOptions, false },
          {DisplayGroups.Symbology, false },
          {DisplayGroups.DateDependency, false },
          {DisplayGroups.DisplayText, false },
          {DisplayGroups.AdvancedOptions, false}
        };
  }


  internal class ListItem : PropertyChangedBase
  {
    public ListItem() { }

    /// <summary>
    /// Setting the flag rebuilds the parent's SelectedValue from every item in
    /// Parent.SelectedListValues, so the parent always holds the full set of checked codes rather
    /// than just this change.
    /// </summary>
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        SetProperty(ref _isSelected, value);
        if (Parent != null)
        {
          // A SortedSet drops duplicate codes and orders them, so checking "3" and then "1" gives
          // "1,3" whatever the click order; with nothing checked the result is an empty string.
          SortedSet<string> list = new SortedSet<string>();

          foreach (ListItem item in Parent.SelectedListValues)
          {
            if (item.IsSelected)
            { list.Add(item.Code); }
          }

          string newSelectedValue = string.Join(",", list);

          Parent.SelectedValue = newSelectedValue;
        }
      }
    }

    public MCSParameter Parent { get; set; }
    public string Code { get; set; } = "";
    public string Label { get; set; } = "";

    private bool _isSelected;
  }

  internal class MCSParameter : PropertyChangedBase, IDataErrorInfo
  {
    /// <summary>
    /// DisplayName and Description come from static string properties of MCSDisplayPropertiesRes
    /// named "Label_" or "Desc_" plus the parameter name; when no such property exists, DisplayName
    /// falls back to the raw name and Description stays empty.
    /// </summary>
    public MCSParameter(string name)
    {
      Name = name;

      var propDesc = typeof(ArcGIS.Desktop.Internal.Maritime.Resources.MCSDisplayPropertiesRes).GetProperty("Desc_" + name);
      if (propDesc != null)
        Description = (string)propDesc.GetValue(null);

      DisplayName = name;
      var propLabel = typeof(ArcGIS.Desktop.Internal.Maritime.Resources.MCSDisplayPropertiesRes).GetProperty("Label_" + name);
      if (propLabel != null)
        DisplayName = (string)propLabel.GetValue(null);
    }

    public string Name { get; set; } = "";
    public string DisplayName { get; set; } = "";
    public string Type { get; set; } = "";
    public string DisplayType { get; set; } = "";
    public string DefaultValue { get; set; } = "";
    public string Description { get; set; } = "";

    private object _selectedValue = "";
    public object SelectedValue
    {
      get { return _selectedValue; }
      set { SetProperty(ref _selectedValue, value); }
    }

    public Dictionary<string, string> CodedValues { get; set; } = new Dictionary<string, string>();

    public List<ListItem> SelectedListValues { get; set; } = new List<ListItem>();

    private DateTime? _fromDate;
    public DateTime? FromDate
    {
      get { return _fromDate; }
      set { SetProperty(ref _fromDate, value); }
    }

    private DateTime? _toDate;
    public DateTime? ToDate
    {
      get { return _toDate; }
      set { SetProperty(ref _toDate, value); }
    }

    /// <summary>
    /// Object-level validation never reports an error; only the per-property indexer does.
    /// </summary>
    public string Error
    {
      get { return string.Empty; }
    }

    public string this[string columnName]
    {
      get
      {

        switch (columnName)
        {
          case "SelectedValue":
            // Only float-typed ("F") parameters are checked: an empty value passes, while text
            // that float.TryParse rejects under the current culture, such as "1.2.3", returns
            // "error" for the binding to show.
            if (Type == "F" && SelectedValue.ToString().Length > 0)
            {
              if (!float.TryParse(SelectedValue.ToString(), out float val))
                return "error";
            }
            break;
          default:
            break;
        }
        return string.Empty;
      }
    }
  }

  internal class MCSParameterGroup : PropertyChangedBase
  {
    public MCSParameterGroup(string name)
    {
      Name = name;

      // Same resource lookup as MCSParameter, with the "Desc_" and "Label_" prefixes.
      var propDesc = typeof(ArcGIS.Desktop.Internal.Maritime.Resources.MCSDisplayPropertiesRes).GetProperty("Desc_" + name);
      if (propDesc != null)
        Description = (string)propDesc.GetValue(null);

      DisplayName = name;
      var propLabel = typeof(ArcGIS.Desktop.Internal.Maritime.Resources.MCSDisplayPropertiesRes).GetProperty("Label_" + name);
      if (propLabel != null)
        DisplayName = (string)propLabel.GetValue(null);

      _listSubParameters = new ObservableCollection<MCSParameter>();
      _listSubParametersRO = new ReadOnlyObservableCollection<MCSParameter>(_listSubParameters);
    }

    private ObservableCollection<MCSParameter> _listSubParameters;
    private ReadOnlyObservableCollection<MCSParameter> _listSubParametersRO;
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public string DisplayName { get; set; } = "";

    private object _collectionLock = new object();
    private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
    public ReadOnlyObservableCollection<MCSParameter> ListSubParameters
    {
      get
      {
        // Every read passes the read-only view and the shared lock to
        // EnableCollectionSynchronization before returning it.
        _collectionBindingHelper.EnableCollectionSynchronization(_listSubParametersRO, _collectionLock);
        return _listSubParametersRO;
      }
    }

    /// <summary>
    /// Appends without clearing, so calling it twice duplicates entries; parameters added here get
    /// no handler until Subscribe runs.
    /// </summary>
    public void SetSubParameters(List<MCSParameter> subParams)
    {
      foreach (var param in subParams)
      {
        _listSubParameters.Add(param);
      }
    }

    /// <summary>
    /// Each JSON entry supplies a name and a value; entries whose name matches no sub-parameter are
    /// skipped, and any type other than "E" or "L" stores the raw value string.
    /// </summary>
    public void UpdateSubParameters(JArray parameters)
    {
      for (int i = 0; i < parameters.Count; i++)
      {
        JToken param = parameters[i];

        string paramName = param["name"].ToString();
        string paramVal = param["value"].ToString();
        MCSParameter modelParam = _listSubParameters.Where(x => x.Name == paramName).FirstOrDefault();
        if (modelParam != null)
        {
          // update model value
          if (modelParam.Type == "E")
          {
            // For enumerated ("E") parameters the selection becomes the whole key/value pair whose
            // key equals the JSON value; with no matching key, FirstOrDefault yields a pair with a
            // null key and value.
            KeyValuePair<string, string> val = modelParam.CodedValues.Where(x => x.Key == paramVal).FirstOrDefault();
            if (modelParam.SelectedValue != (object)val)
              modelParam.SelectedValue = val;
          }
          else if (modelParam.Type == "L")
          {
            // For list ("L") parameters the value is a comma list such as "1,3"; each item is
            // checked by membership, and each assignment makes ListItem rebuild SelectedValue. An
            // empty value splits to one empty code, which leaves every item with a non-empty code
            // unchecked.
            HashSet<string> codes = paramVal.Split(new[] { "," }, StringSplitOptions.None).ToHashSet();
            foreach (ListItem listItem in modelParam.SelectedListValues)
            {
              listItem.IsSelected = codes.Contains(listItem.Code);
            }
          }
          else
            modelParam.SelectedValue = paramVal;
        }
      }
    }

    /// <summary>
    /// Detaches the handler from each current sub-parameter, then empties the list, so the group
    /// has no sub-parameters until SetSubParameters fills it again.
    /// </summary>
    public void Unsubscribe(System.ComponentModel.PropertyChangedEventHandler handler)
    {
      foreach (var param in _listSubParameters)
      {
        param.PropertyChanged -= handler;
      }
      _listSubParameters.Clear();
    }

    /// <summary>
    /// Attaches the handler only to the sub-parameters present now; calling it twice makes the
    /// handler fire twice for each change.
    /// </summary>
    public void Subscribe(System.ComponentModel.PropertyChangedEventHandler handler)
    {
      foreach (var param in _listSubParameters)
      {
        param.PropertyChanged += handler;
      }
    }
  }

  internal class MCSDisplayGroup : PropertyChangedBase
  {
    private ObservableCollection<MCSParameter> _mcsParameters;
    private ReadOnlyObservableCollection<MCSParameter> _mcsParametersRO;
    private ObservableCollection<MCSParameterGroup> _mcsParameterGroups;
    private ReadOnlyObservableCollection<MCSParameterGroup> _mcsParameterGroupsRO;
    private MCSDisplayPropertiesVM _parent;
    public string Name { get; set; } = "";

    private object _collectionLock = new object();
    private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();

    public MCSDisplayGroup(string name, MCSDisplayPropertiesVM parent)
    {
      _mcsParameters = new ObservableCollection<MCSParameter>();
      _mcsParametersRO = new ReadOnlyObservableCollection<MCSParameter>(_mcsParameters);
      _mcsParameterGroups = new ObservableCollection<MCSParameterGroup>();
      _mcsParameterGroupsRO = new ReadOnlyObservableCollection<MCSParameterGroup>(_mcsParameterGroups);
      Name = name;

      DisplayName = name;
      // The "Label_Group_" prefix sets the display name, falling back to the raw name; the parent
      // link is used later to save all sibling groups' expansion states.
      var propLabel = typeof(ArcGIS.Desktop.Internal.Maritime.Resources.MCSDisplayPropertiesRes).GetProperty("Label_Group_" + name);
      if (propLabel != null)
        DisplayName = (string)propLabel.GetValue(null);

      _parent = parent;
    }

    public ReadOnlyObservableCollection<MCSParameter> ListParameters
    {
      get
      {
        _collectionBindingHelper.EnableCollectionSynchronization(_mcsParametersRO, _collectionLock);
        return _mcsParametersRO;
      }
    }

    public ReadOnlyObservableCollection<MCSParameterGroup> ListParameterGroups
    {
      get
      {
        _collectionBindingHelper.EnableCollectionSynchronization(_mcsParameterGroupsRO, _collectionLock);
        return _mcsParameterGroupsRO;
      }
    }

    public void AddParameter(MCSParameter parameter)
    {
      _mcsParameters.Add(parameter);
    }

    public void AddParameterGroup(MCSParameterGroup parameterGroup)
    {
      _mcsParameterGroups.Add(parameterGroup);
    }

    /// <summary>
    /// Empties both lists but keeps the name, display name, expansion flag and parent.
    /// </summary>
    public void Clear()
    {
      _mcsParameters.Clear();
      _mcsParameterGroups.Clear();
    }

    private string _displayName = "";
    public string DisplayName
    {
      get { return _displayName; }
      set { SetProperty(ref _displayName, value); }
    }

    private bool _isExpanded;
    public bool IsExpanded
    {
      get { return _isExpanded; }
      set { SetProperty(ref _isExpanded, value); }
    }

    /// <summary>
    /// Writes every group of the parent view model, not just this one, as Name@IsExpanded joined by
    /// "!", for example "DepthContours@True!Symbology@False", and saves the settings at once.
    /// </summary>
    private void SetDisplayGroupExpansion()
    {
      List<string> expandedStates = new List<string>();
      foreach (var g in _parent.MCSDisplayGroups)
      {
        string s = $"{g.Name}@{g.IsExpanded}";
        expandedStates.Add(s);
      }
      string expString = string.Join("!", expandedStates);

      Settings.Default.MCSDisplayGroupsExpandedState = expString;
      Settings.Default.Save();
    }

    RelayCommand _expandCommand = null;

    public System.Windows.Input.ICommand ExpandCommand
    {
      get
      {
        // Created once on first read; the command can always execute, and Expand ignores its
        // argument.
        return _expandCommand ?? (_expandCommand = new RelayCommand(Expand,
                                                                         () => { return true; }, true, true));
      }
    }

    private void Expand(object arg)
    {
      SetDisplayGroupExpansion();
    }

  }

}
