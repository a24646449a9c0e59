/*
 * Binds a geoprocessing field parameter to a choice list of field name and alias pairs read from
 * the parameter's XML, and shows the list sorted and labelled by the shared geoprocessing options.
 * gpField reads the pairs in list and exposes them sorted as FieldsCollectionView. Its setValueRaw
 * and getValueRaw convert between the stored value and the shown text. FieldSettingsViewModel
 * mirrors the options' alias and sorting settings, and its commands write changes back to the
 * options and save them to the profile. gpField and every FieldSettingsViewModel subscribe to the
 * options' PropertyChanged event and re-read those two settings when it fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Input;


using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.ComponentModel;
using System.Globalization;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing;
using System.Security.Policy;
using System.Windows.Data;
using System.Windows.Controls;
using ArcGIS.Desktop.Editing;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// Control with auxillary get/set for field properties.
  /// This is base class for all field and list controls
  /// </summary>
  [gpControlAttribute(@"component/gpField.xaml")]
  internal class gpField : ValueControlBase_DropSupport
  {
    /// <summary>
    /// Shared empty list that list returns whenever the value XML is missing or its choice element
    /// is not a list type.
    /// </summary>
    private static readonly List<KeyValuePair<string, string>> _default = new List<KeyValuePair<string, string>>();
    private CollectionViewSource _collectionVS;

    /// <summary>
    /// Builds a fresh view model on each access, so every read picks up the current alias and
    /// sorting options; it keeps no state between calls, and each instance adds its own handler to
    /// the options.
    /// </summary>
    public FieldSettingsViewModel FieldSettingsVM
    {
      get
      {
        return new FieldSettingsViewModel();
      }
    }


    /// <summary>
    /// Starts from the shared option and afterwards changes only through ShowAliases.
    /// </summary>
    bool _showAliases = GeoprocessingModule.GetOptions().FieldsShowAlias;

    public gpField()
    {
      // When the alias or sorting option changes, the collection view is re-announced so the bound
      // list is rebuilt with the new sort key and direction.
      GeoprocessingModule.GetOptions().PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == nameof(ArcGIS.Desktop.Internal.GeoProcessing.GPOptions.FieldsShowAlias) || e.PropertyName == nameof(ArcGIS.Desktop.Internal.GeoProcessing.GPOptions.FieldsSorting))
        {
          notify(() => FieldsCollectionView);
        }
      };
    }

    public override void invalidateUI(bool value_only)
    {
      base.invalidateUI(value_only);
      // Re-announcing list makes bindings re-read the choice pairs, and that read also refreshes
      // EnableShowAliases.
      notify(() => list);
    }

    public IReadOnlyCollection<KeyValuePair<string, string>> list
    {
      get
      {
        if (_valueXml != null && xml_list_helper.is_list_type(_valueXml.Element("choice")))
        {
          var coll = xml_list_helper.getKeyValueList(_valueXml.Element("choice"), xml_list_helper.var_item_tags).ToList();

          // Aliases are enabled only when the first key has no dot; a first key of Parcels.OWNER
          // disables them, and an empty list gives false.
          bool enableShowAlias = coll.Count > 0 ? !coll.First().Key.Contains('.') : false;
          if (enableShowAlias != EnableShowAliases)
          {
            EnableShowAliases = enableShowAlias;
            notify(() => EnableShowAliases);
          }
          return coll;
        }
        return _default;
      }
    }

    protected override void assignType(XElement typeXml)
    {
      _canHandleMDElement = true;

      // The mb_host attribute decides editability: missing or "true" means editable, any other
      // value means read-only.
      var mb_host = typeXml.Attribute("mb_host");
      if (mb_host != null)
        IsEditable = mb_host.Value == "true";
      else
        IsEditable = true;
      base.assignType(typeXml);
    }

    /// <summary>
    /// Calls the base type assignment directly, skipping the override, so IsEditable and
    /// _canHandleMDElement are left as they are.
    /// </summary>
    internal void assignType2(XElement xmlType)
    {
      base.assignType(xmlType);
    }

    public bool EnableShowAliases { get; internal set; }

    public bool ShowAliases
    {
      get { return _showAliases; }
      set
      {
        if (value != _showAliases)
        {
          _showAliases = value;
          notify(() => ShowAliases);
          // invalidateUI(true) also re-notifies list, so the choices are re-read after the toggle.
          invalidateUI(true);
        }
      }
    }

    public bool IsEditable { get; private set; }


    public override void setValueRaw(string val)
    {
      bool isList = xml_list_helper.is_list_type(_valueXml.Element("choice"));
      // Mapping is tried only for a non-empty value that differs from the current one, on a
      // list-type parameter, with aliases shown.
      if (!string.IsNullOrEmpty(val) && isList && FieldSettingsVM.ShowAliases && val != this.Value)
      {
        var elementName = _valueXml.Attribute("element_name");
        var pairs = xml_list_helper.getKeyValueList(_valueXml.Element("choice"), xml_list_helper.var_item_tags);
        if (FieldSettingsVM.ShowAliases)
        {
          if (elementName != null)
          {
            var byAlias = pairs.FirstOrDefault(it => it.Value == val);
            if (byAlias.Value != null)
              val = byAlias.Value;
          }
          else
          {
            // Without an element_name attribute, a value matching a pair's key is replaced by that
            // pair's value; on a miss FirstOrDefault returns a default pair whose Value is null,
            // so val is kept.
            var byName = pairs.FirstOrDefault(it => it.Key == val);
            if (byName.Value != null)
              val = byName.Value;
          }
        }
      }
      // list is notified before the base store and the collection view after it, so both bindings
      // re-read from the updated XML.
      notify(() => list);
      base.setValueRaw(val);
      notify(() => FieldsCollectionView);
    }

    /// <summary>
    /// Return field name. If 'show aliases' is on, return field name (not alias)
    /// </summary>
    public override string getValueRaw()
    {
      string val = this.Value;
      if (_valueXml != null && FieldSettingsVM.ShowAliases && xml_list_helper.is_list_type(_valueXml.Element("choice")))
      {
        // Reverse lookup of the shown alias: with a pair (POP2010, Population) and Value
        // Population, POP2010 is returned; with no match the default pair has a null Key and Value
        // is returned unchanged.
        var match = xml_list_helper.getKeyValueList(_valueXml.Element("choice"), xml_list_helper.var_item_tags).FirstOrDefault(it => it.Value == val);
        if (match.Key != null)
          val = match.Key;
      }
      return val;
    }

    protected override void OnDropValue(string str, int insertIndex) //insertIndex is NOT used!!!
    {
      // An empty drop does nothing; otherwise the text is treated as a semicolon-separated list of
      // names.
      if (str == "") return;
      var mtoken = str.Split(';');
      // With more than one attribute on the value XML only the first dropped token is kept;
      // otherwise the host is asked to add the tokens as separate values, and if it declines the
      // whole string becomes the value.
      if (_valueXml.Attributes().Count() > 1)
      {
        // 'element_name' - should have only one
        Value = mtoken[0];
        return;
      }
      // use host togather with 'optional' info to add as many as allowed
      if (!_host.add_many(this, mtoken))
        Value = str;
    }

    public ICollectionView FieldsCollectionView
    {
      get
      {
        // A new view source is built on every read, so the sort rules below always match the
        // current options; FieldSortDirection.None adds no sort description and keeps the XML
        // order.
        _collectionVS = new CollectionViewSource { Source = list };
        _collectionVS.SortDescriptions.Clear();
        // With aliases shown the sort uses the pair's Value, otherwise its Key.
        string propertyName = FieldSettingsVM.ShowAliases ? "Value" : "Key";

        if (FieldSettingsVM.FieldSortDirection == FieldSortDirection.Ascending)
        {
          _collectionVS.SortDescriptions.Add(new SortDescription { PropertyName = propertyName, Direction = ListSortDirection.Ascending });
        }
        else if (FieldSettingsVM.FieldSortDirection == FieldSortDirection.Descending)
        {
          _collectionVS.SortDescriptions.Add(new SortDescription { PropertyName = propertyName, Direction = ListSortDirection.Descending });
        }
        return _collectionVS.View;
      }
    }
  }

  internal class EnumToBooleanConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // True when the bound enum equals the converter parameter, which lets each radio button
      // stand for one enum member.
      return value.Equals(parameter);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only a checked button writes its parameter back; unchecking returns Binding.DoNothing so
      // the source is left alone.
      return value.Equals(true) ? parameter : Binding.DoNothing;
    }
  }

  internal class FieldSettingsViewModel : PropertyChangedBase
  {
    /// <summary>
    /// These starting values are replaced by the options in the constructor.
    /// </summary>
    bool _showAliases = true;
    FieldSortDirection fieldSortDirection = FieldSortDirection.Descending;
    public FieldSortDirection FieldSortDirection
    {
      get
      {
        return fieldSortDirection;
      }
      set
      {
        fieldSortDirection = value;
        // Notifies on every assignment, even when the direction is unchanged.
        this.NotifyPropertyChanged(nameof(FieldSettingsViewModel.FieldSortDirection));
      }
    }


    public FieldSettingsViewModel()
    {
      ShowAliases = GeoprocessingModule.GetOptions().FieldsShowAlias;
      // The options store sorting as an int, cast here to FieldSortDirection.
      this.FieldSortDirection = (FieldSortDirection)GeoprocessingModule.GetOptions().FieldsSorting;
      GeoprocessingModule.GetOptions().PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == nameof(ArcGIS.Desktop.Internal.GeoProcessing.GPOptions.FieldsShowAlias) || e.PropertyName == nameof(ArcGIS.Desktop.Internal.GeoProcessing.GPOptions.FieldsSorting))
        {
          ShowAliases = GeoprocessingModule.GetOptions().FieldsShowAlias;
          this.FieldSortDirection = (FieldSortDirection)GeoprocessingModule.GetOptions().FieldsSorting;
        }
      };
    }
    public bool ShowAliases
    {
      get { return _showAliases; }
      set
      {
        if (value != _showAliases)
        {
          _showAliases = value;
          NotifyPropertyChanged(nameof(ShowAliases));
        }
      }
    }

    /// <summary>
    /// Command to handle settings
    /// </summary>
    public ICommand SettingsCmd
    {
      get
      {
        return new RelayCommand(o =>
        {
          // The parameter string picks the direction; an unrecognised string leaves it unchanged,
          // yet it is still written back and saved.
          switch (o as string)
          {
            case "Original":
              this.FieldSortDirection = Geoprocessing.Controls.FieldSortDirection.None; break;
            case "Descending":
              this.FieldSortDirection = Geoprocessing.Controls.FieldSortDirection.Descending; break;
            case "Ascending":
              this.FieldSortDirection = Geoprocessing.Controls.FieldSortDirection.Ascending; break;
          }
          GeoprocessingModule.GetOptions().FieldsSorting = (int)this.FieldSortDirection;
          GeoprocessingModule.GetOptions().SaveToProfile();
        },
        () =>
        {
          return true;
        }, true, true);
      }
    }

    public ICommand ShowFieldAliasesCmd
    {
      get
      {
        return new RelayCommand(o =>
        {
          // Expects the command parameter to be the view model itself; the flipped flag is copied
          // to the options and saved to the profile.
          var viewModel = o as FieldSettingsViewModel;
          viewModel.ShowAliases = !viewModel.ShowAliases;
          GeoprocessingModule.GetOptions().FieldsShowAlias = viewModel.ShowAliases;
          GeoprocessingModule.GetOptions().SaveToProfile();
        },
        () =>
        {
          return true;
        }, true, true);
      }
    }
  }
}
