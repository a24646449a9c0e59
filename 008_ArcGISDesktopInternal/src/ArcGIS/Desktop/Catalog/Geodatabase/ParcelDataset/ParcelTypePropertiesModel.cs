/*
 * Bindable row for one parcel type that remembers the name it was created with, so HasEdits shows
 * whether the current name differs from it, ignoring case.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset
{
  class ParcelTypePropertiesModel : ViewModelBase
  {
    private string _classId;
    private string _name;
    private string _originalName;
    private string _isAdministrativeBoundary;
    private bool _hasEdits;

    public string ClassId
    {
      get
      {
        return _classId;
      }
      set
      {
        SetProperty(ref _classId, value, () => ClassId);
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Original Lots renamed Parcels sets HasEdits true; renaming back to LOTS makes it false
        // while storing LOTS; a change only in case from the current name is ignored entirely.
        if (!_name.Equals(value, StringComparison.CurrentCultureIgnoreCase))
        {
          _hasEdits = !_originalName.Equals(value, StringComparison.CurrentCultureIgnoreCase);
          SetProperty(ref _name, value, () => Name);
        }
      }
    }

    public string IsAdministrativeBoundary
    {
      get
      {
        return _isAdministrativeBoundary;
      }
      set
      {
        SetProperty(ref _isAdministrativeBoundary, value, () => IsAdministrativeBoundary);
      }
    }

    /// <summary>
    /// Changed only by the Name setter, directly on its field.
    /// </summary>
    public bool HasEdits
    {
      get
      {
        return _hasEdits;
      }
    }

    public ParcelTypePropertiesModel(string classId, string name, string isAdministrativeBoundary)
    {
      _classId = classId;
      _name = name;
      _originalName = name;
      _isAdministrativeBoundary = isAdministrativeBoundary;
      _hasEdits = false;
    }
  }
}
