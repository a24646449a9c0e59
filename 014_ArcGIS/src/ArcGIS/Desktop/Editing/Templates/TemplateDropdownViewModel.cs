using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Templates
{
  /// <summary>
  /// A drop-down of a map's editing templates that pass a filter; choosing one calls
  /// TemplateChangedCallback.
  /// </summary>
  internal class TemplateDropdownViewModel : PropertyChangedBase, IDisposable
  {
    private Map _map;
    private Func<EditingTemplate, bool> _filter;
    private EditingTemplateViewModel _selectedTemplate;

    public ObservableCollection<EditingTemplateViewModel> Templates { get; } = new ObservableCollection<EditingTemplateViewModel>();

    /// <summary>The chosen template; setting another calls TemplateChangedCallback with it.</summary>
    public EditingTemplateViewModel SelectedTemplate
    {
      get => _selectedTemplate;
      set
      {
        if (SetProperty(ref _selectedTemplate, value, () => SelectedTemplate))
          TemplateChangedCallback?.Invoke(value);
      }
    }

    public EditingTemplate EditingTemplate => SelectedTemplate?.EditingTemplate;

    public Action<EditingTemplateViewModel> TemplateChangedCallback { get; set; }

    /// <summary>Lists the map's templates that pass the filter (all of them without one).</summary>
    public Task SetupTemplatePicker(Map map, Func<EditingTemplate, bool> filter)
    {
      _map = map;
      _filter = filter;
      return Load();
    }

    /// <summary>
    /// Chooses the template of the layer with the URI and of the name; the first listed one when
    /// none matches.
    /// </summary>
    public void SetTemplate(string layerURI, string templateName)
    {
      SelectedTemplate = Templates.FirstOrDefault(t => t.LayerURI == layerURI && t.Name == templateName)
        ?? Templates.FirstOrDefault();
    }

    /// <summary>Lists the map's templates anew; the chosen one stays chosen while it is listed.</summary>
    public void Refresh()
    {
      EditUtil.NonAwaitCall(Load());
    }

    private async Task Load()
    {
      var templates = _map == null
        ? Enumerable.Empty<EditingTemplate>()
        : await EditingModuleInternal.TemplateManager.GetTemplatesAsync(_map);
      var selected = EditingTemplate;
      Templates.Clear();
      foreach (var template in templates.Where(t => _filter == null || _filter(t)))
        Templates.Add(new EditingTemplateViewModel(template));
      var kept = Templates.FirstOrDefault(t => t.EditingTemplate == selected);
      if (kept != SelectedTemplate)
        SelectedTemplate = kept;
    }

    public void Dispose()
    {
      TemplateChangedCallback = null;
      Templates.Clear();
      _map = null;
      _filter = null;
    }
  }
}
