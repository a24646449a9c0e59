using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The step's views: the map contents it applies ("mapsSettings" children, one per set of maps) and
  /// whether the views it opens are then centred on the active view, or centred and scaled to it
  /// ("centerViews", "centerAndScaleViews" attributes).
  /// </summary>
  internal partial class TaskAssistantStep
  {
    private readonly ObservableCollectionEx<TaskAssistantMapContents> _contents = new ObservableCollectionEx<TaskAssistantMapContents>();
    private bool _centerViews;
    private bool _centerAndScaleViews;

    public ObservableCollectionEx<TaskAssistantMapContents> Contents { get { return _contents; } }

    public bool CenterViews
    {
      get { return _centerViews; }
      set { SetProperty(ref _centerViews, value, "CenterViews"); }
    }

    public bool CenterAndScaleViews
    {
      get { return _centerAndScaleViews; }
      set { SetProperty(ref _centerAndScaleViews, value, "CenterAndScaleViews"); }
    }

    /// <summary>The contents entry holding the step's active map, else the first entry; null when the step has none.</summary>
    public TaskAssistantMapContents GetActiveMapContents
    {
      get { return _contents.FirstOrDefault(c => c.Maps.Any(m => m.Active == true)) ?? _contents.FirstOrDefault(); }
    }

    private void ReadViews(XElement p)
    {
      _contents.Clear();
      foreach (XElement e in p.Elements("mapsSettings"))
        _contents.Add(new TaskAssistantMapContents(e));
      _otherElements.RemoveAll(el => el.Name.LocalName == "mapsSettings");
      _centerViews = ReadNonNullBoolean(p, "centerViews");
      _centerAndScaleViews = ReadNonNullBoolean(p, "centerAndScaleViews");
    }

    private IEnumerable<XObject> ViewElements()
    {
      if (CenterViews)
        yield return new XAttribute("centerViews", true);
      if (CenterAndScaleViews)
        yield return new XAttribute("centerAndScaleViews", true);
      foreach (TaskAssistantMapContents contents in _contents)
        yield return contents.AsXElement();
    }

    /// <summary>
    /// The other open views of the step's maps follow the active view: centred on its extent, or
    /// zoomed to it when they are also scaled.
    /// </summary>
    internal void ExecuteLinkViews()
    {
      if (!CenterViews && !CenterAndScaleViews)
        return;
      MapView active = MapView.Active;
      if (active?.Extent == null)
        return;
      var names = new HashSet<string>(_contents.SelectMany(c => c.Maps).Select(m => m.Name));
      foreach (IMapPane pane in FrameworkApplication.Panes.OfType<IMapPane>())
      {
        MapView view = pane.MapView;
        if (view == null || view == active || view.Map == null || !names.Contains(view.Map.Name))
          continue;
        if (CenterAndScaleViews)
          view.ZoomTo(active.Extent);
        else
          view.PanTo(active.Extent);
      }
    }
  }
}
