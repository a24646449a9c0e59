using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The save symbol dialog's view model: a style item (a symbol, color or color ramp) saved into one of the project's
  /// styles under the name, category and tags given. Save writes it through the style service and gives the item the
  /// name and category it was saved under.
  /// </summary>
  public class SaveSymbolAsViewModel : ViewModelBase
  {
    private readonly StyleItemInternal _item;
    private string _name, _category, _tags;
    private StyleProjectItem _style;

    public SaveSymbolAsViewModel(StyleItemInternal item, ViewModelBase parent = null)
    {
      _item = item;
      _name = item?.Name;
      _category = item?.Group;
      Styles = Project.Current?.GetItems<StyleProjectItem>().ToList() ?? new List<StyleProjectItem>();
      _style = StyleContainer.CurrentStyleProjectItem(true) ?? Styles.FirstOrDefault();
      SaveCommand = new RelayCommand(() => SaveAsync(), () => CanSave);
    }

    public IReadOnlyList<StyleProjectItem> Styles { get; }

    public StyleProjectItem SelectedStyle { get => _style; set => SetProperty(ref _style, value); }

    public string Name { get => _name; set => SetProperty(ref _name, value); }

    public string Category { get => _category; set => SetProperty(ref _category, value); }

    public string Tags { get => _tags; set => SetProperty(ref _tags, value); }

    public bool CanSave => _item != null && _style != null && !string.IsNullOrWhiteSpace(_name);

    public ICommand SaveCommand { get; }

    /// <summary>True once the item is saved.</summary>
    public bool? DialogResult { get; private set; }

    internal Task SaveAsync()
    {
      if (!CanSave)
        return Task.CompletedTask;
      string stylePath = _style.Path, name = _name, category = _category, tags = _tags;
      return QueuedTask.Run(() =>
      {
        string xml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_item.GetObject());
        ServiceManager.Find<IStyleService>()?.SaveStyleItem(stylePath, _item.ItemType, name, category, tags, _item.Key, xml, _item.StylePath);
        _item.Name = name;
        _item.Group = category;
        DialogResult = true;
      });
    }
  }
}
