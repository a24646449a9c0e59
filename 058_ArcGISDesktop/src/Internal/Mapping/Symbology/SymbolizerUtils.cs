/*
 * Provides view models for a symbology pane's unique-value field selection and for the value lists
 * that make up a unique-value class. UniqueValueFieldPicker builds a FieldsPickerProperties for
 * the layer and the parent's renderer target and subscribes to its PropertyChanged. When it raises
 * SelectedFieldName, the name is copied into SelectedField. Once construction has finished, a
 * changed SelectedField notifies the parent symbolizer or colorizer. FieldValues holds an ordered
 * list of strings, joins them into a default label, and compares and hashes lists by their
 * contents.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  #region Unique Value Field Picker

  public class UniqueValueFieldPicker : ViewModelBase
  {
    private SymbolizerViewModelBase _parentViewModel;
    /// <summary>
    /// Stays false while the constructor runs, so assigning SelectedField there does not notify the
    /// parent. Dispose sets it back to false, which stops further notifications.
    /// </summary>
    private bool _initialized;
    private string _selectedField;
    private string _label;
    private bool _canDelete;
    private FieldsPickerProperties _properties;
    private bool _showInfoButton;
    public bool ShowInfoButton
    {
      get => _showInfoButton;
      set => SetProperty(ref _showInfoButton, value, () => ShowInfoButton);
    }
    public String SelectedField
    {
      get => _selectedField;
      set
      {
        // SetProperty returns true only when the value actually changed, so assigning the same
        // field again does not notify the parent.
        if (SetProperty(ref _selectedField, value, () => SelectedField) && _initialized && _parentViewModel != null)
        {
          var uniqueValueSymbolizer = _parentViewModel as UniqueValueSymbolizerViewModel;
          // A unique-value symbolizer is notified without awaiting, outside test mode only.
          // Otherwise the else branch runs, and it acts only when the parent is a
          // ColorizerViewModelBase.
          if (uniqueValueSymbolizer != null && !FrameworkApplication.TestMode)
            Models.Utilities.Util.NonAwaitCall(() => uniqueValueSymbolizer.ValueFieldSelectionChanged());
          else
          {
            if (_parentViewModel is ColorizerViewModelBase)
              ColorizerViewModelBase.OnValueFieldSelectionChanged(_parentViewModel as ColorizerViewModelBase);
          }
        }
      }

    }

    public FieldsPickerProperties FieldsPickerProps
    {
      get => _properties;
      set
      {
        // The handler is removed from the outgoing instance before replacement, so that instance's
        // later changes cannot overwrite SelectedField. The handler is then attached to the new
        // instance.
        if (FieldsPickerProps != null)
          FieldsPickerProps.PropertyChanged -= FieldsPickerProps_PropertyChanged;
        SetProperty(ref _properties, value, () => FieldsPickerProps);
        {
          if (FieldsPickerProps != null)
            FieldsPickerProps.PropertyChanged += FieldsPickerProps_PropertyChanged;
        }
      }
    }

    public String Label
    {
      get => _label;
      set => SetProperty(ref _label, value, () => Label);
    }

    public bool CanDelete
    {
      get => _canDelete;
      set => SetProperty(ref _canDelete, value, () => CanDelete);
    }

    /// <summary>
    /// These are the only field types the picker offers: numeric, string, date and identifier
    /// types.
    /// </summary>
    private List<esriFieldType> _allowedFieldTypes = new List<esriFieldType>
      { esriFieldType.esriFieldTypeDouble,
        esriFieldType.esriFieldTypeSingle,
        esriFieldType.esriFieldTypeInteger,
        esriFieldType.esriFieldTypeSmallInteger,
        esriFieldType.esriFieldTypeString,
        esriFieldType.esriFieldTypeDate,
        esriFieldType.esriFieldTypeGlobalID,
        esriFieldType.esriFieldTypeGUID,
        esriFieldType.esriFieldTypeBigInteger
      };

    private bool _canEditValueFieldExpression = true;
    public bool CanEditValueFieldExpression
    {
      get => _canEditValueFieldExpression;
      set => SetProperty(ref _canEditValueFieldExpression, value, () => CanEditValueFieldExpression);
    }


    public UniqueValueFieldPicker(Layer layer, string selectedField, String label, SymbolizerViewModelBase parent, bool canDelete = true, bool targetIsRAT = false, List<string> additionalDisplayValues = null, List<string> fieldNamesToIgnore = null)
    {
      // This runs while _initialized is still false and before the parent is stored, so no
      // selection-changed call is made during construction.
      this.SelectedField = selectedField;
      this._parentViewModel = parent;

      if (_parentViewModel != null)
      {
        // If can't Delete is true, and this is for clusters,
        // then show the info icon
        this.ShowInfoButton = _parentViewModel.CurrentRendererTarget == RendererTarget.Clusters && !canDelete;
      }

      Label = label;
      CanDelete = canDelete;


      // With a null parent, the conditional access yields null, which is not Clusters. The field
      // expression is therefore editable exactly when the picker cannot be deleted and the target
      // is not clusters.
      CanEditValueFieldExpression = (!canDelete && _parentViewModel?.CurrentRendererTarget != RendererTarget.Clusters);

      var fieldPickerProps = new FieldsPickerProperties(layer);
      if (_parentViewModel != null)
      {
        fieldPickerProps.TargetToQueryFields = _parentViewModel.CurrentRendererTarget;
      }

      fieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
      fieldPickerProps.SelectedFieldName = SelectedField;
      fieldPickerProps.UseFieldAliases = true;
      fieldPickerProps.ShowRasterAttributeTableFields = targetIsRAT;
      fieldPickerProps.AutomationTooltip = SymbolizerRes.SelectedUVField;
      fieldPickerProps.AdditionalValues = additionalDisplayValues;

      // For cluster targets, fields are shown by their aggregate types, and count is the only
      // statistic offered.
      if (_parentViewModel != null && _parentViewModel.CurrentRendererTarget == RendererTarget.Clusters)
      {
        fieldPickerProps.UseAggregateFieldTypesForDisplay = true;
        // only count will make sense for cluster labeling..
        fieldPickerProps.StatisticTypesToDisplay = new List<esriDataStatType>() { esriDataStatType.esriStatTypeCount };
      }

      fieldPickerProps.FieldNamesToIgnore = fieldNamesToIgnore;
      this.FieldsPickerProps = fieldPickerProps;
      this._initialized = true;
    }

    /// <summary>
    /// The finalizer passes true, so Dispose skips removing the PropertyChanged handler. Only a
    /// caller passing false detaches it.
    /// </summary>
    ~UniqueValueFieldPicker()
    {
      Dispose(true);
    }
    public void Dispose(System.Boolean garbageCollector)
    {
      this._initialized = false;
      this._selectedField = null;
      this._parentViewModel = null;
      if (!garbageCollector)
      {
        if (FieldsPickerProps != null)
          FieldsPickerProps.PropertyChanged -= FieldsPickerProps_PropertyChanged;
      }
    }
    private void FieldsPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      FieldsPickerProperties fieldsPickerProperties = sender as FieldsPickerProperties;
      if (fieldsPickerProperties == null)
        return;
      if (e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // Other property changes on the picker properties are ignored. Only SelectedFieldName is
      // mirrored, and it then goes through the SelectedField setter and its parent notification.
      if (e.PropertyName == "SelectedFieldName")
        this.SelectedField = fieldsPickerProperties.SelectedFieldName;
    }
  }
  #endregion

  #region FieldValues
  public class FieldValues : ViewModelBase, IEquatable<FieldValues>
  {
    private ObservableCollection<String> _fieldValues = new ObservableCollection<String>();
    public FieldValues(ObservableCollection<String> values)
    {
      Values = values;
    }
    public ObservableCollection<String> Values
    {
      get => _fieldValues;
      set => SetProperty(ref _fieldValues, value, () => Values);
    }
    public void AddValue(String value)
    {
      _fieldValues.Add(value);
    }
    public bool RemoveValue(String value)
    {
      return _fieldValues.Remove(value);
    }
    /// <summary>
    /// The values are joined with SymbolizerUtils.UniqueValuesSeparator, or with that separator
    /// trimmed when addSpace is false. Any value reached while the label is still empty becomes the
    /// label without a separator. For example, "", "B", "C" yields "B", then the separator, then
    /// "C". A null Values gives an empty string.
    /// </summary>
    public String GetDefaultLabel(bool addSpace = true)
    {
      var name = string.Empty;

      if (Values == null)
        return name;

      foreach (var value in Values)
      {
        if (String.IsNullOrEmpty(name))
          name = value;
        else
        {
          if (!addSpace)
             name += SymbolizerUtils.UniqueValuesSeparator.Trim();
          else
              name += SymbolizerUtils.UniqueValuesSeparator;

          name += value;
        }
      }
      return name;
    }

    /// <summary>
    /// Compares element by element, in order, ignoring case. This explicit interface method differs
    /// from the Equals override below, which is case-sensitive.
    /// </summary>
    bool IEquatable<FieldValues>.Equals(FieldValues other)
    {
      if (other == null)
        return false;

      if (other.Values.Count != Values.Count)
        return false;

      for (var ctr = 0; ctr < Values.Count; ctr++)
      {
        if (String.Compare(Values[ctr], other.Values[ctr], true) != 0)
          return false;
      }

      return true;
    }
    /// <summary>
    /// Both lists must have the same count and matching strings at each position under
    /// culture-sensitive, case-sensitive comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;

      FieldValues other = obj as FieldValues;
      if (other == null)
        return false;

      if (Values.Count != other.Values.Count)
        return false;

      for (var ctr = 0; ctr < Values.Count; ctr++)
      {
        if (String.Compare(Values[ctr], other.Values[ctr]) != 0)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Adds culture-aware, case-insensitive hashes to a seed of 13. Because the hashes are summed,
    /// the order of the values does not affect the result, and lists differing only in case hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
    {
      int result = 13;
      foreach (var value in _fieldValues)
      {
        result += StringComparer.CurrentCultureIgnoreCase.GetHashCode(value);
      }
      return result;
    }
  }
  #endregion
}
