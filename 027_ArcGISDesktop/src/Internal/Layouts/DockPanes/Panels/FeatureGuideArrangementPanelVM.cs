/*
 * Item view models for a feature guide arrangement panel: sort field entries, a pairing of a
 * DataGrid with a sort entry, export field entries, and gap entries. Each item holds its parent
 * FeatureGuideArrangementPanelVM, taken from an object argument, and sends its edits through it:
 * sort entries call CommitSortFields, and gap entries read and commit a named property. Export
 * entries wrap a FieldsPickerProperties and copy its selected field into TargetField. The items
 * compare equal by Name or, for gap entries, by Caption.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  public class FeatureGuideSortFieldItem : ViewModelBase
  {
    string _name;
    bool _ascending;
    bool _isCaseSensitive;

    /// <summary>
    /// The backing fields are set directly so that building the item does not call
    /// CommitSortFields. The vm argument must be a FeatureGuideArrangementPanelVM for later edits
    /// to commit.
    /// </summary>
    public FeatureGuideSortFieldItem(string name,
                                     string alias,
                                     bool ascending,
                                     bool isCaseSensitive,
                                     object vm)
    {
      Name = name;
      Alias = alias;
      Tip = string.Format(Resources.TableFrameFieldAndAliasTip, alias);
      _ascending = ascending;
      NotifyPropertyChanged("Ascending");
      _isCaseSensitive = isCaseSensitive;
      NotifyPropertyChanged("IsCaseSensitive");
      VM = vm as FeatureGuideArrangementPanelVM;      
    }


    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        NotifyPropertyChanged("Name");
      }
    }

    public string Alias
    {
      get;
      set;
    }

    public string Tip
    {
      get;
      set;
    }

    /// <summary>
    /// A change that actually alters the value makes the parent commit the whole sort field list
    /// again.
    /// </summary>
    public bool Ascending
    {
      get
      {
        return _ascending;
      }
      set
      {
        if (SetProperty(ref _ascending, value, () => Ascending))
        {
          VM.CommitSortFields();
        }
      }
    }

    public bool IsCaseSensitive
    {
      get
      {
        return _isCaseSensitive;
      }
      set
      {
        if (SetProperty(ref _isCaseSensitive, value, () => IsCaseSensitive))
        {
          VM.CommitSortFields();
        }
      }
    }

    private FeatureGuideArrangementPanelVM VM
    {
      get;
      set;
    }

    /// <summary>
    /// Equality uses only Name, so entries for the same field match whatever their sort direction
    /// or case setting; GetHashCode agrees with this.
    /// </summary>
    public override bool Equals(object obj)
    {
      var item = obj as FeatureGuideSortFieldItem;
      if (item == null)
        return false;
      return Name == item.Name;
    }

    public override int GetHashCode()
    {
      return Name.GetHashCode();
    }
  }

  internal class AddSortFieldArgs
  {
    public DataGrid DataGridContext { get; private set; }
    public FeatureGuideSortFieldItem FieldItem { get; private set; }

    public AddSortFieldArgs(DataGrid dataGridContext, FeatureGuideSortFieldItem fieldItem)
    {
      DataGridContext = dataGridContext;
      FieldItem = fieldItem;
    }
  }

  internal class FeatureGuideExportFieldItem : ViewModelBase, ICloneable
  {
    /// <summary>
    /// Field names the picker hides; each item gives its picker its own copy of this list.
    /// </summary>
    List<string> _ignoredFieldNames = new List<string>() { "SHAPE_Length", "SHAPE_Area" };

    internal FeatureGuideExportFieldItem(string name,
                                        string alias,
                                        eFeatureGuideFieldType type,
                                        string outputField,
                                        MapMember sourceLayer,
                                        object vm)
    {
      Name = name;
      Alias = alias;
      FieldType = type;
      Tip = string.Format(Resources.TableFrameFieldAndAliasTip, alias);
      VM = vm as FeatureGuideArrangementPanelVM;

      // The picker offers only string and integer fields of the source layer, plus a None choice.
      // SelectedFieldName is assigned after the setter has subscribed, so any change notification
      // it raises reaches the handler.
      FieldPickerProps = new FieldsPickerProperties(sourceLayer);
      FieldPickerProps.FieldTypesToDisplay = new List<esriFieldType> { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeSmallInteger};
      FieldPickerProps.FieldNamesToIgnore = new List<string>(_ignoredFieldNames);
      FieldPickerProps.ShowNone = true;
      FieldPickerProps.SelectedFieldName = outputField;
    }


    public string Name
    {
      get;
      private set;
    }

    public string Alias
    {
      get;
      private set;
    }

    internal eFeatureGuideFieldType FieldType
    {
      get;
      private set;
    }

    /// <summary>
    /// Set only by FieldPickerProps_PropertyChanged when the picker's SelectedFieldName changes.
    /// </summary>
    public string TargetField
    {
      get;
      private set;
    }

    public string Tip
    {
      get;
      private set;
    }

    private FeatureGuideArrangementPanelVM VM
    {
      get;
      set;
    }

    private FieldsPickerProperties _fieldPickerProps;

    public FieldsPickerProperties FieldPickerProps
    {
      get
      {
        return _fieldPickerProps;
      }
      set
      {
        // Unsubscribes from the current picker before it is replaced, so a replaced picker no
        // longer updates this item.
        if(FieldPickerProps != null)
          FieldPickerProps.PropertyChanged -= FieldPickerProps_PropertyChanged;
        if (SetProperty(ref _fieldPickerProps, value, () => FieldPickerProps))
        {
          if (FieldPickerProps != null)
            FieldPickerProps.PropertyChanged += FieldPickerProps_PropertyChanged;
        }
      }
    }

    private void FieldPickerProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var props = sender as FieldsPickerProperties;
      if (props == null)
        return;
      if (e == null)
        return;
      if (string.IsNullOrEmpty(e.PropertyName))
        return;

      if(e.PropertyName == "SelectedFieldName")
      {
        TargetField = props.SelectedFieldName;
      }
    }

    public override bool Equals(object obj)
    {
      var field = obj as FeatureGuideExportFieldItem;
      if (field == null)
        return false;
      return Name == field.Name;
    }

    public override int GetHashCode()
    {
      return Name.GetHashCode();
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares this item's FieldPickerProps instance and
    /// parent view model.
    /// </summary>
    public object Clone()
    {
      return MemberwiseClone();
    }
  }

  internal class FeatureGuideGapItem : ViewModelBase, IComparable
  {
    public FeatureGuideGapItem(string caption, string tip, object vm, string gapProp)
    {
      Caption = caption;
      Tip = tip;
      VM = vm as FeatureGuideArrangementPanelVM;
      GapProp = gapProp;
    }

    public string Caption
    {
      get;
      private set;
    }

    public string Tip
    {
      get;
      private set;
    }

    /// <summary>
    /// Not cached: each read asks the parent for the current value of GapProp, with NaN as the
    /// default.
    /// </summary>
    public double? Gap
    {
      get
      {
        return VM.InitialValue<double?>(GapProp, double.NaN);
      }
      set
      {
        // Commits through the parent only when the new value differs from what is currently read.
        if(value != Gap)
        {
          VM.Commit(GapProp, value, Properties.Resources.OperationUpdateFeatureGuides);
        }
      }
    }

    /// <summary>
    /// Raises a change notification so that bindings read Gap from the parent again.
    /// </summary>
    internal void RefreshGap()
    {
      NotifyPropertyChanged("Gap");
    }

    private FeatureGuideArrangementPanelVM VM
    {
      get;
      set;
    }

    private string GapProp
    {
      get;
      set;
    }

    /// <summary>
    /// Anything that is not a gap item sorts before this one (the result is 1); otherwise the order
    /// follows Caption's string comparison, which Equals and GetHashCode also rely on.
    /// </summary>
    public int CompareTo(object o)
    {
      var item = o as FeatureGuideGapItem;
      if (item == null)
        return 1;
      return Caption.CompareTo(item.Caption);
    }

    public override bool Equals(object obj)
    {
      return CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
      return Caption.GetHashCode();
    }
  }
}
