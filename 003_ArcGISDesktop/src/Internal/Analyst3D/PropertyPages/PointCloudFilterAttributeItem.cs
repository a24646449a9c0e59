/*
 * Represents one selectable point cloud attribute value, with a numeric value and its text, in a
 * filter list owned by PointCloudLayerFilterViewModel. Changing IsChecked notifies bindings and,
 * once the owner reports it is initialized, marks the owner modified and asks it to update its
 * all-check state for this item. SetChecked changes the state and notifies bindings only, without
 * calling back into the owner.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ABMK = ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Framework;
using Windows = System.Windows;
using ACS2D = ArcGIS.Core.Geometry;
using ACS3D = ArcGIS.Core.Geometry;
using ACC = ArcGIS.Core.CIM;
using ACDa = ArcGIS.Core.Data.Analyst3D;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal class PointCloudFilterAttributeItem : ViewModelBase
  {
    #region Variables

    private long _attributeValue;
    private string _description;
    /// <summary>
    /// Nullable, so a binding can hold an indeterminate state besides true and false; items start
    /// unchecked.
    /// </summary>
    private System.Nullable<bool> _isChecked = false;
    private PointCloudLayerFilterViewModel _filterViewModel = null;

    #endregion


    #region Constructor
    public PointCloudFilterAttributeItem(PointCloudLayerFilterViewModel filterViewModel)
    {
      _filterViewModel = filterViewModel;
    }
    #endregion


    #region Properties

    /// <summary>
    /// Determines whether the term will be used as part of the definition query
    /// </summary>
    public System.Nullable<bool> IsChecked
    {
      get { return _isChecked; }
      set
      {
        // The result of SetProperty is not checked, so the owner is told even when the same value
        // is assigned again.
        SetProperty(ref _isChecked, value, () => IsChecked);
        // Before the owner is initialized, for example while it fills the list, checks are
        // recorded without marking the owner modified.
        if (_filterViewModel != null && _filterViewModel.ViewModelInitialized)
        {
          _filterViewModel.SetModified(true);
          _filterViewModel.UpdateAllCheck(this);
        }
      }
    }

    /// <summary>
    /// Point Cloud Attribute value.  Values are determined by PointCloudLayerFilterViewModel.
    /// </summary>
    public long AttributeValue
    {
      get { return _attributeValue; }
      set
      {
        SetProperty(ref _attributeValue, value, () => AttributeValue);
      }
    }

    /// <summary>
    /// Descriptions are determined by PointCloudLayerFilterViewModel.
    /// </summary>
    public string Description
    {
      get { return _description; }
      set
      {
        SetProperty(ref _description, value, () => Description);
      }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Skips the owner callbacks in the IsChecked setter, so the owner can set item states without
    /// re-entering UpdateAllCheck.
    /// </summary>
    public void SetChecked(bool isChecked)
    {
      _isChecked = isChecked;
      NotifyPropertyChanged(() => IsChecked);
    }
    #endregion

  }
}
