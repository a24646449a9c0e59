using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>
  /// The geoprocessing environments read from the engine's environment service: the description
  /// (one param element an environment) and each environment's current value, edited through the
  /// value controls made for them.
  /// </summary>
  internal sealed class Environments : IValueEdit
  {
    readonly IGPEnvironmentService _service;
    XDocument _doc;
    readonly Dictionary<string, string> _values = new Dictionary<string, string>();

    /// <summary>The rank of each category, in the order the categories first appear in the description.</summary>
    internal static readonly Dictionary<string, int> category_order = new Dictionary<string, int>();

    internal Environments(object service) => _service = service as IGPEnvironmentService;

    public string this[string name] => _values.TryGetValue(name, out var v) ? v : null;

    /// <summary>Reads the description and the values; without a service there are no environments.</summary>
    public async Task InitializeAsync(Progressor progressor = null)
    {
      if (_service == null)
        return;
      var info = await QueuedTask.Run(() => _service.QueryEnvironmentsInfo(), progressor ?? Progressor.None);
      if (string.IsNullOrEmpty(info))
        return;
      _doc = XDocument.Parse(info);
      foreach (var p in _doc.Root.Elements("param"))
      {
        _values[(string)p.Attribute("name")] = (string)p.Element("value") ?? string.Empty;
        var cat = (string)p.Element("category") ?? string.Empty;
        lock (category_order)
          if (!category_order.ContainsKey(cat))
            category_order[cat] = category_order.Count;
      }
    }

    /// <summary>Sets the environment's value in the engine's environment service and here.</summary>
    public Task SetValue(string name, string value) =>
      QueuedTask.Run(() =>
      {
        _service?.SetEnvironmentValue(name, value);
        _values[name] = value;
      });

    /// <summary>One value control an environment, bound to the environments and showing its value.</summary>
    internal static List<IValueControl> CreateControls(Environments envs) =>
      envs._doc?.Root.Elements("param").Select(it =>
      {
        IValueControl ctrl = ValueControlBase.createControl(it);
        ctrl.bind(envs);
        ctrl.update_value();
        return ctrl;
      }).ToList() ?? new List<IValueControl>();

    Task<string> IValueEdit.GetValueAsync(IValueControl param) => Task.FromResult(this[param.paramName]);

    void IValueEdit.UpdateValue(IValueControl param)
    {
      _values[param.paramName] = param.getValueRaw();
      param.update_value();
    }

    Task<string> IValueEdit.getMetadataAsync(string paramName)
    {
      var name = paramName.TrimStart('$');
      return Task.FromResult(SysToolsUtil.get_environment_help(ref name));
    }

    bool IValueEdit.NoLabels() => false;

    bool IValueEdit.add_many(IValueControl param, string[] values) => false;

    void IValueEdit.SetBusy(bool busy) { }
  }
}
