/*
 * Represents one column of a glossary table, with its display name, source field name, column
 * heading and field type. The constructor builds a field picker restricted to string fields for
 * the owning GlossaryTablePanelVM's map member. When the picker's SelectedFieldName changes,
 * FieldName is updated. A change to FieldName or ColumnHeading then calls back into the owning
 * view model's CommitFields. Items are considered equal when their field types match.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Topographic;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GlossaryTableFieldItem : ViewModelBase
  {
    private string _columnHeading;
    private string _fieldName;
    /// <summary>
    /// This is static, so every item reads the same WrapText value, but only the item being set
    /// raises the notification.
    /// </summary>
    private static bool _wrapText = true;
    private FieldsPickerProperties _fieldProps;
    
    #region Constructors

    public GlossaryTableFieldItem(string displayName, string fieldName, string columnHeading, object vm, eGlossaryTableFieldType fieldType = eGlossaryTableFieldType.None)
    {
      // Any other object leaves VM null, so the picker gets a null map member and edits are never
      // committed.
      VM = vm as GlossaryTablePanelVM;
      DisplayName = displayName;
      _fieldName = fieldName;
      _columnHeading = columnHeading;
      FieldType = fieldType;
      NotifyPropertyChanged(() => FieldName);
      // The tip is formatted with the field name passed in, not with the display name.
      Tip = String.Format(Resources.TableFrameFieldAndAliasTip, fieldName);

      // InitFieldProps reads VM and FieldName, so it must run after both are assigned.
      InitFieldProps();

      NotifyPropertyChanged(() => this.FieldType);
    }
    #endregion

    #region Properties

    public string DisplayName { get; set; }

    public string ColumnHeading
    {
      get { return _columnHeading; }
      set
      {
        if (SetProperty(ref _columnHeading, value, () => ColumnHeading))
          CommitFields();
      }
    }

    public string FieldName
    {
      get { return _fieldName; }
      set
      {
        if (SetProperty(ref _fieldName, value, () => FieldName))
          CommitFields();
      }
    }

    public string Tip { get; set; }

    public bool IsLicensed
    {
      get { return LicenseUtil.IsTopographicLicensed(); }
    }

    public eGlossaryTableFieldType FieldType { get; set; }

    internal GlossaryTablePanelVM VM { get; set; }

    public bool WrapText
    {
      get { return _wrapText; }
      set { SetProperty(ref _wrapText, value, () => WrapText); }
    }    

    public FieldsPickerProperties FieldProperties
    {
      get { return _fieldProps; }
      set
      {
        // The handler is detached from the old picker first, so it can no longer overwrite
        // FieldName.
        if (FieldProperties != null)
          FieldProperties.PropertyChanged -= FieldPickerProps_PropertyChanged;

        if (SetProperty(ref _fieldProps, value, () => FieldProperties))
        {
          if (FieldProperties != null)
            FieldProperties.PropertyChanged += FieldPickerProps_PropertyChanged;
        }
      }
    }

    public void InitFieldProps()
    {
      var vm = VM;
      _fieldProps = new FieldsPickerProperties(vm?.MapMember);
      // Only string fields are listed, the shape length and area fields are hidden, and an empty
      // string is offered as an extra choice.
      _fieldProps.FieldTypesToDisplay = new List<esriFieldType>() { esriFieldType.String };
      _fieldProps.FieldNamesToIgnore = new List<string>() { "SHAPE_Length","SHAPE_Area" };
      _fieldProps.AdditionalValues = new List<string>() { "" };
      // The field is preselected before the handler is attached, so this assignment does not loop
      // back into FieldName.
      _fieldProps.SelectedFieldName = FieldName;
      _fieldProps.PropertyChanged += FieldPickerProps_PropertyChanged;
      NotifyPropertyChanged(() => FieldProperties);
    }

    private void FieldPickerProps_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var fp = sender as FieldsPickerProperties;
      if (fp == null || e == null || String.IsNullOrEmpty(e.PropertyName))
        return;

      if (e.PropertyName == "SelectedFieldName")
      {
        // Through the FieldName setter, this commits via the owning view model only when the name
        // differs.
        FieldName= fp.SelectedFieldName;
      }
    }
    #endregion

    #region Overrides

    public override bool Equals(object obj)
    {
      var vm = obj as GlossaryTableFieldItem;
      if (vm == null)
        return false;

      // Only FieldType is compared here, while GetHashCode uses DisplayName.
      return this.FieldType == vm.FieldType;
    }

    public override int GetHashCode()
    {
      return DisplayName.GetHashCode();
    }

    #endregion

    #region Private
    async Task CommitFields()
    {
      // When there is no owning view model, the edit stays local to this item.
      if (VM != null)
        await VM?.CommitFields();
    }
    #endregion
  }
}
