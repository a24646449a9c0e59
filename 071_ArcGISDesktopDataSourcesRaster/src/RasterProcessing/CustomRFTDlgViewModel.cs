using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// The template properties dialog's model: a raster function template's name, description and
  /// thumbnails, read from and written back to its property set when the dialog is accepted.
  /// </summary>
  internal class CustomRFTDlgViewModel : ViewModelBase
  {
    private readonly INativePropertySet _allProps;
    private readonly Func<string, bool> _validateNameFunc;
    private string _name;
    private string _description;
    private bool? _dialogResult = null;

    /// <param name="allProps">The template's properties.</param>
    /// <param name="isEditMode">An existing template's properties are edited (else a new template's).</param>
    /// <param name="title">The dialog's title.</param>
    /// <param name="validateNameFunc">Tells whether a name may be taken; null takes any name.</param>
    public CustomRFTDlgViewModel(INativePropertySet allProps, bool isEditMode, string title, Func<string, bool> validateNameFunc)
    {
      _allProps = allProps;
      IsEditMode = isEditMode;
      Title = title;
      _validateNameFunc = validateNameFunc;
    }

    public bool IsEditMode { get; }

    public string Title { get; }

    public string Thumbnail { get; set; }

    public string ThumbnailEx { get; set; }

    public void Initialize()
    {
      Name = _allProps?.GetValue("Name") as string;
      Description = _allProps?.GetValue("Description") as string;
      Thumbnail = _allProps?.GetValue("Thumbnail") as string;
      ThumbnailEx = _allProps?.GetValue("ThumbnailEx") as string;
      DialogResult = null;
    }

    public string Name
    {
      get { return _name; }
      set
      {
        SetProperty(ref _name, value, () => Name);
        NotifyPropertyChanged(() => EnableOK);
      }
    }

    public string Description
    {
      get { return _description; }
      set { SetProperty(ref _description, value, () => Description); }
    }

    /// <summary>A name is needed, and the caller's check must take it.</summary>
    public bool EnableOK => !string.IsNullOrWhiteSpace(Name) && (_validateNameFunc == null || _validateNameFunc(Name));

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public void OnOK()
    {
      if (!EnableOK)
        return;
      _allProps.SetValue("Name", Name.Trim());
      _allProps.SetValue("Description", Description ?? string.Empty);
      _allProps.SetValue("Thumbnail", Thumbnail ?? string.Empty);
      _allProps.SetValue("ThumbnailEx", ThumbnailEx ?? string.Empty);
      DialogResult = true;
    }

    public void OnCancel()
    {
      DialogResult = false;
    }
  }
}
