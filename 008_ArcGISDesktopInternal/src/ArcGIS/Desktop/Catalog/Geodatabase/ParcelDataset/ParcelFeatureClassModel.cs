/*
 * Bindable row describing one parcel fabric feature class: its name, geometry type, an icon URI
 * for that type and its parcel type, each stored through SetProperty.
 * ParcelDatasetModel.InitializeFeatureClassesAsync fills one per feature class entry.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;

namespace ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset
{
  class ParcelFeatureClassModel : ViewModelBase
  {
    private string _featureClassName;
    private ShapeType _shapeType;
    private string _shapeTypeIconPackUri;
    private string _parcelType;


    public string FeatureClassName
    {
      get
      {
        return _featureClassName;
      }
      set
      {
        SetProperty(ref _featureClassName, value, () => FeatureClassName);
      }
    }

    public ShapeType ShapeType
    {
      get
      {
        return _shapeType;
      }
      set
      {
        SetProperty(ref _shapeType, value, () => ShapeType);
      }
    }

    /// <summary>
    /// Holds the string built by ThemeUtilities.MakeThemeAwareIconPackUri; it is set apart from
    /// ShapeType, so changing one does not update the other.
    /// </summary>
    public string ShapeTypeIconPackUri
    {
      get
      {
        return _shapeTypeIconPackUri;
      }
      set
      {
        SetProperty(ref _shapeTypeIconPackUri, value, () => ShapeTypeIconPackUri);
      }
    }

    public string ParcelType
    {
      get
      {
        return _parcelType;
      }
      set
      {
        SetProperty(ref _parcelType, value, () => ParcelType);
      }
    }
  }
}
