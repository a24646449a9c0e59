using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
  /// <summary>
  /// A Range Layer that we have confirmed supports ranges filtering.
  /// 
  /// This tab will contain all the configuration needed to operate a Range Layer widget.
  /// 
  /// The URI will be used when persisting settings and checking viability of the selected layer.
  /// The Name will be used to initially select the layer when changing between tabs.
  /// The ActiveRangeName will be saved for persistence purposes and initialization of this RangeLaer's tab.
  /// The RangeFields will be the list of range fields that stores information on the range configuration of the layer.
  /// The OtherFields will contain list of fields that all layers must have for range filtering to function.
  /// (Each layer may have different value for the field value).
  /// </summary>
  internal class RangeLayer : PropertyChangedBase
  {
    private string _uri;

    private string _name;

    private string _activeRangeName = string.Empty;

    private bool _isEditing = false;

    private ObservableCollection<RangeField> _rangeFields =
      new ObservableCollection<RangeField>();

    private ObservableCollection<RangeField> _otherFields =
      new ObservableCollection<RangeField>();

    private bool _scrollToLastItem = false;

    public string URI { get { return _uri; } set { SetProperty(ref _uri, value, () => URI); } }

    public string Name { get { return _name; } set { SetProperty(ref _name, value, () => Name); } }

    // Determines which RangeField should be visible and displayed at any given time.
    public string ActiveRangeName
    {
      //Deactivate the last field, then activate the new field based on the set value
      set
      {
        // Clears the flag on the first field currently marked active before the new name is
        // stored, so the switch works even when no field matches the new name.
        RangeField tempLastRangeField =
          _rangeFields.Where(tempRangeField => tempRangeField.IsActiveRange).FirstOrDefault();

        // On the first assignment, or after RangeFields is replaced, no field may be active yet,
        // so there is nothing to clear.
        if (tempLastRangeField != null)
        {
          tempLastRangeField.IsActiveRange = false;
        }

        // The name is stored before the lookup below, which reads the stored value. Setting the
        // same name again clears and then re-marks the same field.
        SetProperty(ref _activeRangeName, value, () => ActiveRangeName);

        // The match ignores case and takes the first field with that name. If no field matches, no
        // field stays active.
        RangeField tempCurrentRangeField =
          _rangeFields.Where(tempRangeField =>
          string.Compare(tempRangeField.RangeName, _activeRangeName, true) == 0).FirstOrDefault();

        if (tempCurrentRangeField != null)
        {
          tempCurrentRangeField.IsActiveRange = true;
        }
      }

      get { return _activeRangeName; }
    }

    // Determines if the user is currently editing the FieldSelectionView for this Range Layer.
    // The Range Layer tabs have some functionality setup on them if and only if they are in the
    // "Editing" phase of configuring the RangeLayer's fields for the widget.
    public bool IsEditing
    {
      set
      {
        SetProperty(ref _isEditing, value, () => IsEditing);
      }

      get { return _isEditing; }
    }

    // A list of RangeFields generally configured into a specific order. This is the rows and columns of the table in the
    // configuration process of the widget, but is the RangeSliders numberic inputs in the end user process.
    public ObservableCollection<RangeField> RangeFields
    {
      get { return _rangeFields; }

      // Replacing the collection does not reapply ActiveRangeName, so the new fields keep whatever
      // IsActiveRange values they already had.
      set { SetProperty(ref _rangeFields, value, () => RangeFields); }
    }

    // Contains the required conditions for the other fields which are not to be included as a RangeField, but need to be 
    // included for operating the widget.
    public ObservableCollection<RangeField> OtherFields
    {
      get { return _otherFields; }

      set { SetProperty(ref _otherFields, value, () => OtherFields); }
    }

    // Determines if the RangeGrid should scroll to the last Range configured. This way it is getting the most recent Range set.
    public bool ScrollToLastItem
    {
      get { return _scrollToLastItem; }

      set { SetProperty(ref _scrollToLastItem, value, () => ScrollToLastItem); }
    }
  }
}
