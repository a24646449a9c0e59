using System;
using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class LayerListViewModel
  {
    /// <summary>
    /// The picker as the wizard pages make it: with its caption and description, the automation ids of the list and
    /// of the browse button, and options offered beside the layers (key and caption, asked for each
    /// time the list opens).
    /// </summary>
    public LayerListViewModel(Action<object, string> onSelected, List<Predicate<Layer>> filters, ICommand browseCommand,
      string caption, string description, string automationId, string browseAutomationId, string browseTooltip,
      Func<IReadOnlyDictionary<object, string>> customOptions, string customOptionsHeader, bool allowMultiple = false)
      : this(onSelected, filters, browseCommand)
    {
      Caption = caption;
      Description = description;
      AutomationId = automationId;
      BrowseAutomationId = browseAutomationId;
      BrowseTooltip = browseTooltip;
      _customOptions = customOptions;
      CustomOptionsHeader = customOptionsHeader;
      AllowMultiple = allowMultiple;
    }

    private readonly Func<IReadOnlyDictionary<object, string>> _customOptions;

    public string Caption { get; }
    public string Description { get; }
    public string AutomationId { get; }
    public string BrowseAutomationId { get; }
    public string BrowseTooltip { get; }
    public string CustomOptionsHeader { get; }
    public bool AllowMultiple { get; }

    /// <summary>The options offered beside the layers now (none when the page gave none).</summary>
    public IReadOnlyDictionary<object, string> CustomOptions => _customOptions?.Invoke() ?? new Dictionary<object, string>();

    /// <summary>Picks the option of that key (its caption shown); the page's handler is told of the key.</summary>
    public void SetSelectedItemByCustomOptionKey(object key)
    {
      if (!CustomOptions.TryGetValue(key, out string caption))
        return;
      SelectedItem = key;
      TextInput = caption;
    }
  }
}
