using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.LocationReferencing.ViewModels
{
  /// <summary>
  /// The select centerline dialog's view model: the prompt, the centerline object ids to choose from,
  /// the chosen one (-1 for none) and the id of the layer they belong to (-1 for none).
  /// </summary>
  internal class SelectCenterlineViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    private string _prompt;
    private ObservableCollection<long> _oids = new ObservableCollection<long>();
    private long _selectedOid = -1;
    private int _layerId = -1;

    public string Prompt
    {
      get { return _prompt; }
      set { SetProperty(ref _prompt, value, () => Prompt); }
    }

    public ObservableCollection<long> Oids
    {
      get { return _oids; }
      set { SetProperty(ref _oids, value, () => Oids); }
    }

    public long SelectedOid
    {
      get { return _selectedOid; }
      set { SetProperty(ref _selectedOid, value, () => SelectedOid); }
    }

    public int LayerId
    {
      get { return _layerId; }
      set { SetProperty(ref _layerId, value, () => LayerId); }
    }
  }
}
