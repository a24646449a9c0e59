/*
 * Drives a dialog where the user ticks which values of a comma-separated domain go into a
 * property's allow list and picks a default method from the ticked ones. The constructor fills a
 * dynamic property bag with one checkbox item per domain value, the visibility flags and the
 * default-method combo. Each checkbox change calls back into OnChecked, which rebuilds the checked
 * list in domain order and then rebuilds the combo through BuildDefaultMethodCombo. OnOK writes
 * the final AllowList with the chosen default moved to the front.
 */
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages.Dialogs
{
  internal class ConfigureAllowListViewModel : ViewModelBase
  {
    /// <summary>
    /// Dynamic bag exposed through Properties; it stays null when the constructor returns early.
    /// </summary>
    private dynamic _properties = null;
    /// <summary>
    /// Maps mosaic method tokens to display labels; only used when the property name is
    /// "AllowedMosaicMethods", and tokens missing from it keep their raw text.
    /// </summary>
    private Dictionary<string, string> _mosaicMethodLookup = new Dictionary<string, string>()
                                                             {
                                                               { "None", RasterResources.None },
                                                               { "NorthWest", RasterResources.NorthWest },
                                                               { "Center", RasterResources.Center },
                                                               { "LockRaster", RasterResources.LockRaster },
                                                               { "ByAttribute", RasterResources.ByAttribute },
                                                               { "Nadir", RasterResources.Nadir },
                                                               { "Viewpoint", RasterResources.Viewpoint },
                                                               { "Seamline", RasterResources.Seamline }
                                                             };
    private bool? _dialogResult = null;
    private string _header = string.Empty;
    /// <summary>
    /// When true, the "None" domain item (matched case-insensitively) excludes every other item.
    /// </summary>
    private bool _ignoreNone = false;

    /// <summary>
    /// csValues is the current allow list and domainValues every possible value, both
    /// comma-separated; sortableFields is used only for mosaic methods.
    /// </summary>
    public ConfigureAllowListViewModel(string propName, string header, string csValues, string domainValues, string sortableFields = "", bool ignoreNone = false)
    {
      // An empty name or domain leaves _properties null, so Properties returns null.
      if (string.IsNullOrEmpty(propName) ||
          string.IsNullOrEmpty(domainValues))
        return;

      _ignoreNone = ignoreNone;
      _properties = new ObservableDynamicObject();
      _properties.PropertyName = propName;
      _properties.AllowList = csValues;
      _properties.Header = header;
      _properties.ShowDefaultMethod = false;
      _properties.ShowCompressionQuality = false;
      _properties.ShowLERCTolerance = false;
      _properties.ShowByAttributeParameters = false;

      // Compression lists show quality or tolerance settings only if JPEG or LERC is already
      // allowed; mosaic lists show the ByAttribute settings in the same way.
      if (string.Compare(propName, "AllowedCompressions") == 0)
      {
        _properties.ShowDefaultMethod = true;
        if (csValues.Contains("JPEG"))
          _properties.ShowCompressionQuality = true;
        if (csValues.Contains("LERC"))
          _properties.ShowLERCTolerance = true;
      }
      else if (string.Compare(propName, "AllowedMosaicMethods") == 0)
      {
        _properties.ShowDefaultMethod = true;
        if (csValues.Contains("ByAttribute"))
          _properties.ShowByAttributeParameters = true;
      }

      // Split keeps surrounding spaces, so the later Contains check compares untrimmed tokens:
      // "JPEG, LERC" holds " LERC", and a domain value "LERC" would then be left unchecked.
      var allowListSet = csValues.Split(',');
      HashSet<string> allowListHashSet = null;
      if ((allowListSet != null) && (allowListSet.Count() > 0))
        allowListHashSet = new HashSet<string>(allowListSet.ToList());

      var comboDomainItems = domainValues.Split(',');
      // The first domain value becomes the fallback allow list when nothing is checked, e.g.
      // "None" for "None,JPEG,LERC".
      _properties.EmptyAllowListValue = comboDomainItems[0];

      List<CheckBoxListItemViewModel> domainItems = new List<CheckBoxListItemViewModel>();

      foreach (var domainValue in comboDomainItems)
      {
        string label = domainValue.Trim();
        // Special Case for Mosaic Methods
        string mosaicLabel;
        // The label shown may be localized, but the item's Value stays the trimmed raw token.
        if (string.Compare(propName, "AllowedMosaicMethods") == 0 && _mosaicMethodLookup.TryGetValue(domainValue.Trim(), out mosaicLabel))
          label = mosaicLabel;

        CheckBoxListItemViewModel checkBoxListItemViewModel = new CheckBoxListItemViewModel(label, domainValue.Trim(), OnChecked);
        // With csValues "JPEG,LERC" and domain "None,JPEG,LERC,LZ77", only JPEG and LERC start
        // checked.
        checkBoxListItemViewModel.IsChecked = allowListHashSet.Contains(domainValue);
        domainItems.Add(checkBoxListItemViewModel);
      }
      _properties.AllowListDomainItems = new ReadOnlyCollection<CheckBoxListItemViewModel>(domainItems);
      	

      // Fills the default combo from the initial allow list; the first entry becomes the default.
      if (allowListSet.Count() > 0)
        BuildDefaultMethodCombo(csValues);

      if (string.Compare(propName, "AllowedMosaicMethods") == 0)
      {
        // Each field is shown trimmed, but SortField takes fields[0] untrimmed.
        var fields = sortableFields.Split(',');
        if ((fields != null) && (fields.Count() > 0))
        {
          var fieldList = new List<KeyValuePair<string, string>>();
          foreach (var field in fields)
            fieldList.Add(new KeyValuePair<string, string>(field.Trim(), field.Trim()));
          _properties.SortableFields = new ObservableCollection<KeyValuePair<string, string>>(fieldList);
          _properties.SortField = fields[0];
        }
      }

      	NotifyPropertyChanged(() => Properties);
    }

    public object Properties
    {
      get
      {
        return _properties;
      }
    }

    /// <summary>
    /// Gets or Sets the DialogResult. 
    /// </summary>
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    /// <summary>
    /// Sets DialogResult first, then reorders AllowList so the default method comes first.
    /// </summary>
    public void OnOK()
    {
      DialogResult = true;
      UpdateAllowList();
    }

    public void OnCancel()
    {
      DialogResult = false;
    }

    /// <summary>
    /// Callback from each checkbox item; the check state and the "None" exclusivity are applied
    /// here, then AllowList, the visibility flags and the combo are rebuilt from the full set of
    /// items.
    /// </summary>
    internal void OnChecked(CheckBoxListItemViewModel checkBoxListItemVM, bool check, bool useSelection)
    {
      try
      {
        IReadOnlyCollection<CheckBoxListItemViewModel> allowListDomainItems = _properties.AllowListDomainItems;
        if (allowListDomainItems != null)
        {
          // With useSelection, only the selected rows take the new state, whether or not the
          // clicked item is one of them.
          if (useSelection)
            allowListDomainItems.Where(item => item.IsSelected).ToList().ForEach(item => item.IsChecked = check);
          else if (RFxEditorUtils.IsCtrlKeyPressed())
          {
            // A Ctrl-click on "None" sets None and flips every other item the other way; a
            // Ctrl-click on any other item sets all non-None items and flips None.
            if (_ignoreNone)
            {
              if (IsAllowListChoice_None(checkBoxListItemVM))
              {
                checkBoxListItemVM.IsChecked = check;
                allowListDomainItems.Where(item => !IsAllowListChoice_None(item)).ToList().ForEach(item => item.IsChecked = !check);
              }
              else
              {
                var noneItem = GetAllowListChoice_None(allowListDomainItems);
                if (noneItem != null)
                  noneItem.IsChecked = !check;
                allowListDomainItems.Where(item => !IsAllowListChoice_None(item)).ToList().ForEach(item => item.IsChecked = check);
              }
            }
            else
              allowListDomainItems.ToList().ForEach(item => item.IsChecked = check);
          }
          else if (_ignoreNone && IsAllowListChoice_None(checkBoxListItemVM) && check)
            allowListDomainItems.Where(item => !IsAllowListChoice_None(item)).ToList().ForEach(item => item.IsChecked = false);
          else
          {
            // A plain click that checks a non-None item clears "None" when exclusivity is on.
            checkBoxListItemVM.IsChecked = check;
            if (_ignoreNone && !IsAllowListChoice_None(checkBoxListItemVM) && check)
            {
              var noneItem = GetAllowListChoice_None(allowListDomainItems);
              if (noneItem != null)
                noneItem.IsChecked = false;
            }
          }

          // Joins the checked values in domain order, e.g. "JPEG,LZ77".
          var stringBuilder = string.Empty;
          foreach (var item in allowListDomainItems)
          {
            if (item.IsChecked)
            {
              if (!string.IsNullOrEmpty(stringBuilder))
                stringBuilder += ",";
              stringBuilder += item.Value;
            }

            // Settings panels follow the live check state of their matching items.
            if (string.Compare(item.Value, "JPEG") == 0)
              _properties.ShowCompressionQuality = item.IsChecked;

            if (string.Compare(item.Value, "LERC") == 0)
              _properties.ShowLERCTolerance = item.IsChecked;

            if (string.Compare(item.Value, "ByAttribute") == 0)
              _properties.ShowByAttributeParameters = item.IsChecked;
          }
          // An empty string here clears the combo and restores the fallback allow list.
          BuildDefaultMethodCombo(stringBuilder);
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("Begin: OnChecked");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("End: OnChecked");
      }
    }

    /// <summary>
    /// Builds (label, token) pairs for the combo; the first token becomes DefaultMethod and the
    /// string is stored as AllowList.
    /// </summary>
    private void BuildDefaultMethodCombo(string allowList)
    {
      var allowListSet = allowList.Split(',');
      var defaultMethodList = new List<KeyValuePair<string, string>>();
      foreach (var allowListItem in allowListSet)
      {
        string intoMethodToken = allowListItem;
        string mosaicLabel;
        // Mosaic tokens are looked up trimmed but stored untrimmed as the pair's value.
        if (string.Compare(_properties.PropertyName, "AllowedMosaicMethods") == 0)
        {
          if (_mosaicMethodLookup.TryGetValue(allowListItem.Trim(), out mosaicLabel))
            intoMethodToken = mosaicLabel;
        }
        defaultMethodList.Add(new KeyValuePair<string, string>(intoMethodToken, allowListItem));
      }

      // Counts characters, so only an empty string takes the else branch.
      if (allowList.Count() > 0)
      {
        _properties.DefaultMethodsList = new ObservableCollection<KeyValuePair<string, string>>(defaultMethodList);
        _properties.DefaultMethod = defaultMethodList[0].Value;
        _properties.AllowList = allowList;
      }
      else
      {
        _properties.DefaultMethodsList = null;
        _properties.DefaultMethod = string.Empty;
        // Nothing is checked, so the first domain value stands in for the list.
        _properties.AllowList = _properties.EmptyAllowListValue;
      }
    }

    /// <summary>
    /// Leaves AllowList untouched when the combo is empty (nothing checked), so the fallback value
    /// set by BuildDefaultMethodCombo stays.
    /// </summary>
    private void UpdateAllowList()
    {
      ObservableCollection<KeyValuePair<string, string>> defaultMethodsList = _properties.DefaultMethodsList;
      if (defaultMethodsList != null)
      {
        string defaultMethod = _properties.DefaultMethod;
        var defaultMethodIndex = defaultMethod;

        List<string> allowListArray = defaultMethodsList.Select(item => item.Value).ToList();

        // Starts with the default and appends the other items in combo order: list
        // "JPEG,LERC,LZ77" with default "LERC" gives "LERC,JPEG,LZ77"; an empty default leaves the
        // result empty.
        string stringBuilder = defaultMethod;
        foreach (var allowListItem in allowListArray)
        {
          if (!string.IsNullOrEmpty(stringBuilder) && string.Compare(allowListItem, defaultMethodIndex) != 0)
          {
            stringBuilder += ",";
            stringBuilder += allowListItem;
          }
        }

        _properties.AllowList = stringBuilder;
      }
    }

    /// <summary>
    /// Case-insensitive, so "none" and "NONE" also count as the exclusive choice.
    /// </summary>
    internal static bool IsAllowListChoice_None(CheckBoxListItemViewModel cbItem) => string.Compare(cbItem.Value, "None", true) == 0;

    /// <summary>
    /// Returns null for a null collection or no match; SingleOrDefault throws if two items match,
    /// and OnChecked catches that and writes it to the trace.
    /// </summary>
    internal static CheckBoxListItemViewModel GetAllowListChoice_None(IReadOnlyCollection<CheckBoxListItemViewModel> allowListDomainItems) => allowListDomainItems?.SingleOrDefault(item => IsAllowListChoice_None(item));
  }
}
