/*
 * View model for event layers, which also need from- and to-measure fields taken from the numeric
 * fields. Setting the route ID or either measure field raises IsValid and reruns the lock step.
 * The lock step keeps those fields and the metadata date fields checked and disabled.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  class EventLayerViewModel : BaseLRSLayerViewModel
  {
    //the designated fields that could be considered as valid from and to measure fields
    List<esriFieldType> _numericFields = new List<esriFieldType>() { esriFieldType.SmallInteger, esriFieldType.Integer, esriFieldType.Double };

    public EventLayerViewModel(MapMember mapMember, string definitionExpression, bool enabled, reviewerLayerResourceType eLayerResourceType, bool hasAdditionalProperties = false) :
      base(mapMember, definitionExpression, enabled, eLayerResourceType, hasAdditionalProperties)
    {
     
    }
    /// <summary>
    /// Sets both measure fields through their backing fields, skipping the setters. CheckedField
    /// and IsValid are then raised once, and the lock step runs once.
    /// </summary>
    internal void InitilizeMeasureFields(string fromMeasureField, string toMeasureField)
    {
      _selectedFromMeasureField = fromMeasureField;
      _selectedToMeasureField = toMeasureField;

      NotifyPropertyChanged("CheckedField");
      NotifyPropertyChanged("IsValid");
      UpdateFieldsToCompareCheckAndEnableState();
    }

    public string FieldsToCompareTooltip
    {
      get
      {
        return ReviewerRulesRes.EventFieldsToCompareToolTip;
      }
    }

    /// <summary>
    /// Candidates for the measure pickers: SmallInteger, Integer and Double fields, cleaned and
    /// upper-cased by GetFields.
    /// </summary>
    public ObservableCollection<string> SourceLayerNumericFields
    {
      get
      {
        return GetFields(_numericFields);
      }
    }
    private string _selectedFromMeasureField = "";
    public string SelectedFromMeasureField
    {
      get
      {
        return _selectedFromMeasureField;
      }
      set
      {
        SetProperty(ref _selectedFromMeasureField, value, () => SelectedFromMeasureField);
        NotifyPropertyChanged("IsValid");
        UpdateFieldsToCompareCheckAndEnableState();
      }
    }

    private string _selectedToMeasureField = "";
    public string SelectedToMeasureField
    {
      get
      {
        return _selectedToMeasureField;
      }
      set
      {
        SetProperty(ref _selectedToMeasureField, value, () => SelectedToMeasureField);
        NotifyPropertyChanged("IsValid");
        UpdateFieldsToCompareCheckAndEnableState();
      }
    }

    /// <summary>
    /// Unlike the base class, the required-field check applies only while the layer is checked.
    /// Example: unchecked, no route ID, one of four fields checked returns true with
    /// SelectedFields.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (IsChecked == true)
        {
          if (string.IsNullOrEmpty(SelectedRouteIDField) || string.IsNullOrEmpty(_selectedFromMeasureField) || string.IsNullOrEmpty(_selectedToMeasureField) || CheckedField.Count == 0)
          {
            LayerInfoTipDesc = ReviewerRulesRes.LayerMissingRequiredParams;
            return false;
          }
        }
        if (CheckedField.Count == SourceLayerFieldItems.Count)
        {
          LayerInfoTipDesc = ReviewerRulesRes.AllFields;
        }
        else
        {
          LayerInfoTipDesc = ReviewerRulesRes.SelectedFields;
        }
        return true;
      }
    }

    /// <summary>
    /// Adds both measure fields to the set of fields forced checked and disabled.
    /// </summary>
    internal override void UpdateFieldsToCompareCheckAndEnableState()
    {
      foreach (var item in SourceLayerFieldItems)
      {
        if (string.Compare(item.Label, SelectedRouteIDField, true) == 0 || string.Compare(item.Label, _selectedFromMeasureField, true) == 0 || string.Compare(item.Label, _selectedToMeasureField, true) == 0 || string.Compare(item.Label, MetadataFromDateFieldName, true) == 0 || string.Compare(item.Label, MetadataToDateFieldName, true) == 0)
        {
          item.IsChecked = true;
          item.IsEnabled = false;
        }
        else
        {
          item.IsEnabled = true;
        }
      }
    }
  }
}
