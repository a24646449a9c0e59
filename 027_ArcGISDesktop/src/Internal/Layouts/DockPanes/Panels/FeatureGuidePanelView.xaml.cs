/*
 * Holds one field row for a feature guide or product grid street index panel, together with a
 * small argument type that pairs a DataGrid with such a row. When a row's display name or field
 * type actually changes, the row asks its owning panel view model to commit the field list again.
 * Rows compare equal by Name alone, and SetValues copies one row's state onto another through the
 * property setters.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class FeatureGuideFieldItem : ViewModelBase
  {
    public FeatureGuideFieldItem(string fieldName, string columnHeading, object vm, eFeatureGuideFieldType fieldType = eFeatureGuideFieldType.None, int fieldOrder = -1, bool autoGenerate = false)
    {
      Name = fieldName;
      FieldName = fieldName;
      // The backing fields are set directly so that building a row does not trigger a commit; the
      // notifications are raised by hand afterwards.
      _displayName = columnHeading;
      _fieldType = fieldType;
      NotifyPropertyChanged(() => DisplayName);
      FieldOrder = fieldOrder;
      Tip = String.Format(Properties.Resources.TableFrameFieldAndAliasTip, columnHeading);
      AutoGenerate = autoGenerate;
      VM = vm;
      NotifyPropertyChanged(() => FieldType);
      NotifyPropertyChanged(() => IsGridReference);
    }
    public string Name { get; set; }
    public string FieldName { get; set; }

    private string _displayName;
    public string DisplayName
    {
      get { return _displayName; }
      set
      {
        if (SetProperty(ref _displayName, value, () => DisplayName))
          CommitFields();
      }
    }
    public string Tip { get; set; }
    /// <summary>
    /// Static, so the wrap setting is shared by every row.
    /// </summary>
    private static bool _wrapText = true;
    public bool IsGridReference
    {
      get
      {
        return FieldType == eFeatureGuideFieldType.GridReferenceField;
      }
      set
      {
        // Clearing only resets a grid reference type, so unchecking leaves a type such as
        // IDNumberField unchanged.
        if (value)
          FieldType = eFeatureGuideFieldType.GridReferenceField;
        else if (FieldType == eFeatureGuideFieldType.GridReferenceField)
          FieldType = eFeatureGuideFieldType.None;
      }
    }
    public bool WrapText
    {
      get
      {
        return _wrapText;
      }
      set
      {
        SetProperty(ref _wrapText, value, () => WrapText);
      }
    }
    public bool AutoGenerate { get; set; }
    public int FieldOrder { get; set; }
    public bool IsFeatureGuide => VM is FeatureGuidePanelVM;

    private eFeatureGuideFieldType _fieldType;
    public eFeatureGuideFieldType FieldType
    {
      get { return _fieldType; }
      set
      {
        if (SetProperty(ref _fieldType, value, () => FieldType))
          CommitFields();
        // Raised even when the value is unchanged.
        NotifyPropertyChanged(() => IsGridReference);
      }
    }
    public bool IsAutoGenerateID => FieldType == eFeatureGuideFieldType.IDNumberField && AutoGenerate;
    public bool IsAutoGenerateGridRef => FieldType == eFeatureGuideFieldType.GridReferenceField && AutoGenerate;
    private object VM { get; set; }

    /// <summary>
    /// Two rows with the same Name are equal even if their headings or types differ.
    /// </summary>
    public override bool Equals(object obj)
    {
      FeatureGuideFieldItem other = obj as FeatureGuideFieldItem;
      if (other is null)
        return false;
      return this.Name == other.Name;
    }

    public override int GetHashCode()
    {
      return Name.GetHashCode();
    }


    /// <summary>
    /// Each setter that changes a value can commit. For example, copying an IDNumberField row onto
    /// a GridReferenceField row first clears the type to None, which commits, and then sets
    /// IDNumberField, which commits again.
    /// </summary>
    public void SetValues(FeatureGuideFieldItem other)
    {
      Name = other.Name;
      FieldName = other.FieldName;
      DisplayName = other.DisplayName;
      Tip = other.Tip;
      IsGridReference = other.IsGridReference;
      WrapText = other.WrapText;
      AutoGenerate = other.AutoGenerate;
      FieldOrder = other.FieldOrder;
      FieldType = other.FieldType;
    }

    /// <summary>
    /// The setters call this without awaiting it. It routes the commit to whichever panel view
    /// model owns the row, and passes an empty string to the street index one.
    /// </summary>
    private async Task CommitFields()
    {
      if(IsFeatureGuide)
        await (VM as FeatureGuidePanelVM)?.CommitFields();
      else
        await (VM as ProductGridStreetIndexPanelVM)?.CommitFields("");
    }
  }

  internal class AddFieldArgs
  {
    /// <summary>
    /// Both values are set only by the constructor.
    /// </summary>
    public DataGrid DataGridContext { get; private set; }
    public FeatureGuideFieldItem FieldItem { get; private set; }
    public AddFieldArgs(DataGrid dataGridContext, FeatureGuideFieldItem fieldItem)
    {
      DataGridContext = dataGridContext;
      FieldItem = fieldItem;
    }
  }
}
