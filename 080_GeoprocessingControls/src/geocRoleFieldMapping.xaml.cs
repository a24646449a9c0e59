using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Geoprocessing.Controls.Properties;
using System.Linq;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// Interaction logic for geocRoleFieldMapping.xaml
  /// </summary>
  [ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase.gpControlAttribute("component/geocoding/geocRoleFieldMapping.xaml")]
  internal class geocRoleFieldMapping : ArcGIS.Desktop.Internal.GeoProcessing.Controls.ValueControlBase
  {
    internal sealed class row_type : ViewModelBase
    {
      public row_type()
      {
        AliasItems = new ObservableCollection<string>();
        IsEnabled = true;
      }

      public string Name { get; internal set; }
      public string Key { get; internal set; }
      public int Index
      {
        get { return _cur; }
        set 
        {
          // Only an actual change of value clears AutoMapped. Re-selecting the same field keeps
          // it.
          if (SetProperty(ref _cur, value, () => Index))
          {
            AutoMapped = false;
          }
        }
      }
      public ObservableCollection<string> AliasItems
      {
        get { return _aliasItems; }
        internal set 
        { 
          _aliasItems = value;
          NotifyPropertyChanged(nameof(AliasItems));
        }
      }
      public bool IsEnabled { get; internal set; }
      internal bool AutoMapped
      {
        get => _autoMapped;
        set => SetProperty(ref _autoMapped, value, () => AutoMapped);
      }
      /// <summary>
      /// Sets the selection without the Index setter, so AutoMapped stays true. Raising Index
      /// change still updates the binding and triggers refresh.
      /// </summary>
      internal void SetFromAutoMapping(int index)
      {
        _cur = index;
        _autoMapped = true;
        NotifyPropertyChanged(nameof(Index));
      }

      private int _cur = 0;
      private ObservableCollection<string> _aliasItems;
      private bool _autoMapped = false;
    }

    internal sealed class table_field_type : ViewModelBase
    {
      public string Name { get; internal set; }
      public string Key { get; internal set; }
    }

    internal sealed class role_type : ViewModelBase
    {
      public role_type()
      {
        RowItems = new List<row_type>();
        TableFieldItems = new List<table_field_type>();
        IsEnabled = true;
      }

      public string Name { get; internal set; }
      public string Key { get; internal set; }
      public string TableName { get; internal set; }
      public List<row_type> RowItems { get; internal set; }
      public List<table_field_type> TableFieldItems { get; internal set; }
      public bool IsEnabled { get; internal set; }
    }

    private const string c_RefDataTablePathKey = "referenceDataPath";
    private bool? _autoMapAvailable;
    private XElement _previousDomainHash;

    /// <summary>
    /// Test to see if the given string evaluates to 'dotted identifier'
    /// - .: terminal state 1
    /// - ': quote state
    /// - other: terminal state -1
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static bool StringIsDotted(string input)
    {
      bool isQuoted = false;
      // The first '.' outside single quotes makes the key dotted. Each quote toggles quoting, so a
      // name like 'a.b' has no dot outside quotes.
      foreach (var c in input)
      {
        if (c == '\'')
        {
          isQuoted = !isQuoted;
        }
        if (!isQuoted && c == '.')
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Split the input <see cref="string"/> by the given delimiter changing the delimiter inside single quotes.
    /// </summary>
    /// <param name="input">Input <see cref="string"/> to be split.</param>
    /// <param name="delim">Delimiting <see cref="char"/>.</param>
    /// <returns>An array of <see cref="string"/>'s containing the pieces.</returns>
    public string[] SplitOutsideSingleQuotes(string input, char delim)
    {
      bool isQuoted = false;

      string current = "";
      List<string> pieces = new List<string>();
      foreach (var c in input)
      {
        if (c == '\'')
        {
          isQuoted = !isQuoted;
        }
        // Delimiters inside quotes stay in the piece, and quote characters are kept. An empty
        // input gives one empty piece. Adjacent delimiters give empty pieces.
        if (c == delim && !isQuoted)
        {
          pieces.Add(current);
          current = "";
        }
        else
        {
          current += c;
        }
      }
      pieces.Add(current);
      return pieces.ToArray();
    }

    private List<string> _currentRoles = new List<string>(); // roles added
    private HashSet<string> _autoMappedFields = new HashSet<string>(); // roles that are lockable if the user didn't change them

    #region Tables and Fields

    // type for each row within the control
    public ObservableCollection<role_type> Items
    {
      get { return _items; }
    }
    private ObservableCollection<role_type> _items = new ObservableCollection<role_type>();

    #endregion

    #region Auto Fill Mapping
    // only "PointAddress" is supported since the CLTAutoLocatorMapper was written with that Role only.
    private static readonly HashSet<string> AUTO_MAPPING_SUPPORTED_ROLES = new HashSet<string> { "PointAddress" };
    public bool IsAutoMapAvailable // toggle the AutoLocatorField button based on if the CLT autoFieldMatch is available
    {
      get
      {
        if (!_autoMapAvailable.HasValue || !_autoMapAvailable.HasValue)
        {
          return false;
        }
        // Stays false until update_value has finished the asynchronous availability check.
        return _autoMapAvailable.Value && ShowLabel && _items.Count>0 && ContainsSupportedRoles;
      }
    }
    public ICommand OnAutoMapFields
    {
      get
      {
        return new RelayCommand(() =>
        {
          ExecuteAutoMapFields();
        },
        () => IsAutoMapAvailable);
      }
    }    

    internal bool ContainsSupportedRoles => _currentRoles?.Exists(r => AUTO_MAPPING_SUPPORTED_ROLES.Contains(r)) ?? false;
    /// <summary>
    /// The method is async void, so exceptions outside the try are not observed by callers. The
    /// guards come before logging so that only real runs are counted.
    /// </summary>
    private async void ExecuteAutoMapFields()
    {
      if (_host == null) return;
      if (_items == null || _items.Count == 0) return;
      // get locator file paths and fields
      List<string> tablePaths = GetTablePaths();
      if (tablePaths == null || tablePaths.Count == 0) return;
      // 'out' for Usage tracking. args: event type,key,value(optional)
      UserExperienceImprovementLog.Log(ArcGIS.Desktop.Internal.Framework.UserExperienceEventType.Feature, "CLTAutoFieldMapClick");

      using (var progDialog = new ProgressDialog(Resources.geocFieldMapProgressTitle, Resources.geocProgressCanceling, 100, false))
      {
        using (CancelableProgressorSource cancellableSource = new CancelableProgressorSource(progDialog))
        {
          try
          {

            _host.SetBusy(true);
            progDialog.Show();


            var totalFields = _items.Sum(i => i.TableFieldItems.Count);
            var tableFieldsByPath = new Dictionary<string, (List<string> KeyFields, List<string> TableFields)>();
            for (int i = 0; i < _items.Count; i++)
            {
              role_type item = _items[i];
              // tablePaths is aligned with _items by position. It comes from domains in XML order
              // and may be shorter than _items. Extra roles are skipped.
              if (i >= tablePaths.Count) break;
              string tablePath = tablePaths[i];

              if (!string.IsNullOrEmpty(tablePath))
              {
                List<string> keyFields = new List<string>();
                foreach (row_type row in item.RowItems)
                {
                  keyFields.Add(GetSplitKeyField(row.Key));
                }
                List<string> tableFields = new List<string>();
                foreach (table_field_type field in item.TableFieldItems)
                {
                  tableFields.Add(GetSplitKeyField(field.Key));
                }
                // When several roles share a path, only the first role's field lists are sent to
                // the mapper. Later roles receive the same result and must have the same row
                // count.
                if (!tableFieldsByPath.ContainsKey(tablePath))
                {
                  tableFieldsByPath.Add(tablePath, (keyFields, tableFields));
                }
              }
            }
            if (tableFieldsByPath.Count == 0) return;

            Dictionary<string, List<GeocMappedLocatorField>> mappedTargetFieldsByPath
              = await geocGPHelper.MapFieldsAsync(tableFieldsByPath, totalFields, cancellableSource);


            for (int i = 0; i < _items.Count; i++)
            {
              role_type item = _items[i];
              if (i >= tablePaths.Count) break;
              string tablePath = tablePaths[i];
              if (!string.IsNullOrEmpty(tablePath) && mappedTargetFieldsByPath.TryGetValue(tablePath, out var mappedTargetFields))
              {
                if (mappedTargetFields == null || mappedTargetFields.Count == 0) return;
                // The mapper result is matched to rows by position. A count mismatch stops the
                // whole pass without updating the value.
                if (mappedTargetFields.Count != item.RowItems.Count)
                {
                  return;
                }

                for (int j = 0; j < item.RowItems.Count; ++j)
                {
                  GeocMappedLocatorField mappedTargetField = mappedTargetFields[j];
                  var rowItem = item.RowItems[j];
                  // Only rows that are still unmapped (Index 0) are filled, so choices the user
                  // made are never overwritten. TableFieldIndex is 0-based and -1 means no match.
                  // For example, match 2 becomes Index 3.
                  if (mappedTargetField.TableFieldIndex != -1 && rowItem.Index == 0)
                  {
                    rowItem.SetFromAutoMapping(mappedTargetField.TableFieldIndex + 1);
                    _autoMappedFields?.Add(rowItem.Key);
                  }
                }
              }
            }
            _host?.UpdateValue(this);

          }
          catch
          {
            DialogManager.ShowMessageBox(Resources.geocFieldMappingErrorMsg, Resources.geocFieldMappingErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          finally
          {
            // This runs on every early return inside the try, so the busy state and dialog are
            // always reset.
            _host.SetBusy(false);
            progDialog.Hide();
          }
        }
      }

    }

    /// <summary>
    /// Keeps the part after the only dot. For example, "Table.City" gives "City". Keys with no dot
    /// or more than one dot give an empty string.
    /// </summary>
    private string GetSplitKeyField(string key)
    {
      if (string.IsNullOrEmpty(key)) return string.Empty;
      string[] splitKeys = key.Split('.');
      if (splitKeys.Length != 2) return string.Empty;
      return splitKeys[1];
    }

    private void row_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // The value is rewritten for any property change, including AutoMapped toggles.
      refresh();
      // Logs an override only for a field that was auto-mapped and whose flag has just been
      // cleared by a user change of Index. Remove ensures it is logged once.
      if (sender is row_type changed 
        && string.Compare(e?.PropertyName, nameof(row_type.AutoMapped)) == 0 
        && !changed.AutoMapped
        && _autoMappedFields.Remove(changed.Key))
      {
        UserExperienceImprovementLog.Log(ArcGIS.Desktop.Internal.Framework.UserExperienceEventType.Change, "CLTAutoFieldMapOverride", changed.Key);
      }
    }
    private void refresh()
    {
      // write field mappings and dynamic aliases
      string val = "";

      bool first = true;
      foreach (role_type role in _items)
      {
        foreach (row_type row in role.RowItems)
        {
          // Output is "rowKey tableFieldKey" pairs joined by "; ", skipping unmapped rows. For
          // example, "PointAddress.City Streets.CITY; PointAddress.Zip Streets.ZIP".
          if (row.Index > 0)
          {
            string s = "";
            if (!first)
              s = "; ";
            first = false;
            s = s + row.Key + " " + role.TableFieldItems[row.Index - 1].Key;
            val += s;
          }
        }
      }

      Value = val;
    }

    private void Clear()
    {
      _items.Clear();
      _currentRoles.Clear();
    }
    #endregion

    /// <summary>
    /// Searches ValueXML for an array of item elements, for each separates the value of the element by underscore, which
    /// corresponds to the role of the element. Then, if the LocatorReferenceData domain is element specific as in the
    /// CLocatorDataDisplayFilter, will add the path of the reference table of that element's role. Otherwise, or if the
    /// element's role type is unsupported, it will simply add an empty string to the collection.
    /// </summary>
    /// <returns>List of filepaths corresponding to reference table of each element, but in order of UI creation</returns>
    private List<string> GetTablePaths()
    {
      List<string> tablePaths = new List<string>();
      if (_valueXml is not null)
      {
        // domain -> domain -> item
        XElement domain = _valueXml.Element("domain");
        if (domain == null) return tablePaths;
        IEnumerable<XElement> domainDomain = domain.Elements("domain");
        if (domainDomain == null) return tablePaths;

        foreach (XElement d in domainDomain)
        {
          foreach (XElement item in d.Elements("item"))
          {
            var key = item.Attribute("key").Value;
            // catch locator data path with role. Supported locator data path element values are formatted: "referenceDataPath_Role"
            if (key.Contains(c_RefDataTablePathKey))
            {
              string[] keySplit = key.Split('_');

              // Expects a key of the form "referenceDataPath_N". Roles not in the supported set
              // still get an empty entry so that positions stay aligned.
              if (keySplit.Length == 2 && int.TryParse(keySplit[1], out int currentRoleIndex) && currentRoleIndex < _currentRoles.Count)
              {
                string role = _currentRoles[currentRoleIndex];

                string filePath = string.Empty;
                if (AUTO_MAPPING_SUPPORTED_ROLES.Contains(role))
                {
                  filePath = item.Value;
                }
                tablePaths.Add(filePath);
              }
            }
          }
        }
      }
      return tablePaths;
    }

    #region IValueControl
    // layout: 
    // - domain _>
    //   - domain _> item (role name)
    //   - domain _> item (key)
    //   - domain _> item (reference table name)
    //   - domain _> item ; domain _> item .. <- variable number of items in a domain tag (how many potential fields there are
    // - domain _>
    //   - domain _> item (instance name) passed down to GP tool
    //   - domain _> item ..
    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);

      XElement domain = _valueXml.Element("domain");
      if (domain != null)
      {
        // we check if anything has changed since last submit and clear if things have.
        // A deep compare is slower but easier to manage than tracking the top level domain.
        if (!XElement.DeepEquals(domain, _previousDomainHash))
        {
          Clear();
          _previousDomainHash = domain;
          IEnumerable<XElement> domainDomain = domain.Elements("domain");
          if (domainDomain != null)
          {
            string none = $"<{Resources.dddInterpolationType_VoidFillMethod_NONE}>"; // IDstring: VOID_FILL_METHOD_NONE
            bool ignore = false;
            foreach (XElement d in domainDomain)
            {
              role_type type = new role_type();
              bool haveRole = false;
              bool haveTable = false;
              ObservableCollection<string> tableFieldAliases = new ObservableCollection<string>();
              tableFieldAliases.Add(none);
              bool shouldIgnore = false;
              foreach (XElement d2 in d.Elements("item"))
              {
                // Dotted keys are fields. Before the table item they are locator role fields
                // (rows). After it they are reference table fields (choices). Non-dotted keys give
                // the role first, then the table name.
                var key = d2.Attribute("key").Value;
                if (StringIsDotted(key))
                {
                  if (!haveTable)
                  {
                    row_type row = new row_type();
                    row.Name = d2.Value;
                    row.Key = key;
                    type.RowItems.Add(row);
                  }
                  else
                  {
                    table_field_type field = new table_field_type();
                    field.Name = d2.Value;
                    field.Key = key; 
                    type.TableFieldItems.Add(field);
                    tableFieldAliases.Add(d2.Value);
                  }
                }
                else
                {
                  if (!haveRole)
                  {
                    //Ignores if target category is TOOL_DATA (FROMX, TOY), used in the CLTAutoLocatorMapper, which outputs wrongly formatted xml
                    if (key == "TOOL_DATA")
                    {
                      ignore = true;
                      break;
                    }
                    // Ignores if keyvalue contains "referenceDataPath_"
                    if (key.Contains(c_RefDataTablePathKey))
                    {
                      shouldIgnore = true;
                      break;
                    }
                    type.Name = Resources.geocDomainFilterRole + ": " + d2.Value;
                    type.Key = key;
                    haveRole = true;
                    // _currentRoles is ordered by role creation. GetTablePaths uses the "_N"
                    // suffix of a referenceDataPath key as an index into this list.
                    _currentRoles.Add(key);
                  }
                  else if (!haveTable)
                  {
                    type.TableName = key;
                    haveTable = true;
                  }
                }
              }
              if (!(ignore || shouldIgnore))
              {
                // All rows of one role share the same alias collection instance.
                foreach (row_type item in type.RowItems)
                  item.AliasItems = tableFieldAliases;
                _items.Add(type);
              }
            }
          }
        }
      }

      // Parses the parameter value even when the domain is unchanged, so a new value re-selects
      // rows without rebuilding them. Entries are "role.field table.field" pairs separated by ';'
      // outside single quotes; quoted names may contain ';', ' ' or '.'.
      var values = SplitOutsideSingleQuotes(val, ';');
      foreach (string value in values)
      {
        string container = $"{value.trim_pair_any()}";
        string[] pair = SplitOutsideSingleQuotes(container, ' ');
        if (pair.Count() != 2) continue;

        string[] name = SplitOutsideSingleQuotes(pair[0], '.');
        string[] field = SplitOutsideSingleQuotes(pair[1], '.');

        if (name.Count() != 2 || field.Count() > 3 || field.Count() < 2) { continue; }
        // A three-part table field such as "t.a.b" becomes ["t", "a.b"]. The match below still
        // compares the whole pair[1] against field keys, so only the part count is checked here.
        if (field.Count() == 3) // remove the middle item
        {
          string tableString = field[0];
          string fieldString = field[1] + '.' + field[2];
          field = new string[2];
          field[0] = tableString;
          field[1] = fieldString;
        }
        foreach (role_type role in _items)
        {
          if (role.Key == name[0])
          {
            int i = 0;
            int j = -1;
            foreach (table_field_type tField in role.TableFieldItems)
            {
              if (tField.Key == pair[1])
              {
                j = i;
                break;
              }
              ++i;
            }
            if (j == -1)
              break;
            foreach (row_type row in role.RowItems)
            {
              if (row.Key == pair[0])
              {
                row.Index = j + 1;
                break;
              }
            }
            break;
          }
        }
      }
      // Runs after the selections are restored so that restoring them does not count as a user
      // override. Handlers are attached last so that setup does not trigger refresh or override
      // logging.
      foreach (role_type role in _items)
      {
        foreach (row_type row in role.RowItems)
        {
          if (_autoMappedFields.Contains(row.Key))
          {
            row.AutoMapped = true;
          }
          // This is attached each time setValueRaw runs. Any handler from an earlier call is
          // removed first, so each row carries only one.
          row.PropertyChanged -= row_Changed;
          row.PropertyChanged += row_Changed;
        }
      }
      notify(() => Items);
      notify(() => IsAutoMapAvailable);
    }

    public override async void update_value()
    {
      base.update_value();
      // The check runs only once per control. A concurrent call before it completes may start a
      // second check.
      if (!_autoMapAvailable.HasValue)
      {
        bool available = await geocGPHelper.IsCLTAutoMapperAvailable();
        _autoMapAvailable = available;
        notify(() => IsAutoMapAvailable);
      }
    }
    #endregion // IValueControl
  }
}
