using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The tool suggestions' control (on the ribbon and in the searcher): the tools that the prediction model suggests
  /// after the latest tools of the history. Asking for the next suggestions widens the model's sampling and leaves
  /// out the tools already suggested; a refresh starts again from the narrowest sampling.
  /// </summary>
  internal class ToolSearcherViewModel : CustomControl
  {
    private const float first_temperature = 0.3f;
    private const float first_topp = 0.9f;

    private float _temperature = first_temperature;
    private float _topp = first_topp;
    private readonly HashSet<string> _old_suggestions = new HashSet<string>();

    /// <summary>The control that the framework made last (the ribbon holds one).</summary>
    internal static ToolSearcherViewModel Instance { get; private set; }

    /// <summary>The suggestions made for a model's tools, by the tool's id; a change to the model's values clears them.</summary>
    internal static readonly Dictionary<string, IGPItemInfo[]> MBToolSuggestionsDict = new Dictionary<string, IGPItemInfo[]>();

    public ToolSearcherViewModel()
    {
      Instance = this;
      ToolsSuggestionsChangedEvent.Subscribe(OnToolsSuggestionsChanged);
    }

    /// <summary>The tools suggested now.</summary>
    public ObservableCollection<IGPItemInfo> Suggestions { get; } = new ObservableCollection<IGPItemInfo>();

    /// <summary>The suggestions are shown in the searcher (the geoprocessing pane) rather than on the ribbon.</summary>
    public bool SearcherIsVisible { get; private set; }

    /// <summary>
    /// Asks the model for suggestions. Forward: the next ones, with a wider sampling (temperature up by 0.3 to 2,
    /// top-p down by 0.3 to 0.1, each starting again past its end) and without the tools suggested so far;
    /// else afresh.
    /// </summary>
    internal void UpdateSuggestions(bool forward, bool searcherIsVisible)
    {
      SearcherIsVisible = searcherIsVisible;
      if (forward)
      {
        _temperature = Math.Min(_temperature + 0.3f, 2.0f);
        _topp = Math.Max(_topp - 0.3f, 0.1f);
        if (_topp == 0.1f) _topp = first_topp;
        if (_temperature == 2.0f) _temperature = first_temperature;
        foreach (var it in Suggestions)
          _old_suggestions.Add(it.ItemID);
      }
      else
      {
        _temperature = first_temperature;
        _topp = first_topp;
        _old_suggestions.Clear();
      }
      suggestions.post_refresh_suggestions(_temperature, _topp, new HashSet<string>(_old_suggestions));
    }

    private void OnToolsSuggestionsChanged(ToolsSuggestionsChangedEvent.ToolsSuggestionsChangedEventArgs arg)
    {
      Suggestions.Clear();
      foreach (var it in arg.suggestions ?? Array.Empty<IGPItemInfo>())
        Suggestions.Add(it);
    }
  }
}
