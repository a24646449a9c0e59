using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// A mosaic dataset's (or source raster dataset's) function templates: the "None" entry, which
  /// keeps the dataset's own processing, then one entry a template; new templates are saved to
  /// template files and listed, and the selected one takes edited properties.
  /// </summary>
  internal class MDFunctionTemplatesViewModel : ViewModelBase, IMosaicFunctionTemplates
  {
    private MosaicFunctionTemplateViewModel _selectedTemplate;

    /// <param name="isSourceRasterDataset">The templates are a source raster dataset's (else a mosaic dataset's).</param>
    /// <param name="templatesFolder">Where new templates' files are written.</param>
    public MDFunctionTemplatesViewModel(bool isSourceRasterDataset, string templatesFolder)
    {
      IsSourceRasterDataset = isSourceRasterDataset;
      TemplatesFolder = templatesFolder;
      Templates.Add(new MosaicFunctionTemplateViewModel(this, string.Empty, true));
    }

    public bool IsSourceRasterDataset { get; }

    public string TemplatesFolder { get; }

    public ObservableCollection<MosaicFunctionTemplateViewModel> Templates { get; } = new ObservableCollection<MosaicFunctionTemplateViewModel>();

    public MosaicFunctionTemplateViewModel SelectedTemplate
    {
      get => _selectedTemplate;
      set => SetProperty(ref _selectedTemplate, value);
    }

    /// <summary>A name is taken when it is not blank and no listed template has it (case ignored).</summary>
    internal Func<string, bool> ValidateTemplateName => name =>
      !string.IsNullOrWhiteSpace(name) && !Templates.Any(t => !t.IsNone && string.Equals(t.Name, name.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Writes the template (through <paramref name="SaveXMLFunc"/>) to a file named after its Name in
    /// the templates folder, lists it, selects it and hands it to <paramref name="OnTemplateSaved"/>.
    /// </summary>
    public async Task SaveNewTemplateAsync(INativePropertySet allProps, Func<string, Task> SaveXMLFunc, Action<MosaicFunctionTemplateViewModel> OnTemplateSaved, bool isSaveAs)
    {
      var name = (allProps?.GetValue("Name") as string)?.Trim();
      if (string.IsNullOrEmpty(name) || SaveXMLFunc == null)
        return;
      Directory.CreateDirectory(TemplatesFolder);
      var path = Path.Combine(TemplatesFolder, name + ".rft.xml");
      await SaveXMLFunc(path);
      var template = new MosaicFunctionTemplateViewModel(this, path);
      Templates.Add(template);
      SelectedTemplate = template;
      OnTemplateSaved?.Invoke(template);
    }

    /// <summary>The selected template takes the Name, Desc and ThumbnailEx that <paramref name="templateInfo"/> holds.</summary>
    public Task UpdateTemplateAsync(object templateInfo)
    {
      if (templateInfo == null || SelectedTemplate == null || SelectedTemplate.IsNone)
        return Task.CompletedTask;
      dynamic info = templateInfo;
      SelectedTemplate.UpdateInfo((string)info.Name, (string)info.Desc, (string)info.ThumbnailEx);
      return Task.CompletedTask;
    }
  }
}
