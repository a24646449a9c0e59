using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// The new category dialog's model: the category's name and the type (project, custom, ...) it is made in.
  /// </summary>
  internal class CreateNewCategoryViewModel : ViewModelBase
  {
    private string _categoryName = string.Empty;
    private esriRasterFunctionCategoryType _categoryType;
    private bool? _dialogResult = null;

    /// <summary>The dialog starts on <paramref name="type"/>.</summary>
    public void Initialize(esriRasterFunctionCategoryType type)
    {
      CategoryType = type;
      CategoryName = string.Empty;
      DialogResult = null;
    }

    public string CategoryName
    {
      get { return _categoryName; }
      set { SetProperty(ref _categoryName, value, () => CategoryName); }
    }

    public esriRasterFunctionCategoryType CategoryType
    {
      get { return _categoryType; }
      set { SetProperty(ref _categoryType, value, () => CategoryType); }
    }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public void OnOK()
    {
      DialogResult = true;
    }

    public void OnCancel()
    {
      DialogResult = false;
    }
  }
}
