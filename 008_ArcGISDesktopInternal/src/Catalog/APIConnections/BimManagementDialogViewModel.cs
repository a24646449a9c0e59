using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Catalog.BimCloudConnections;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  /// <summary>
  /// The dialog that connects the project to a BIM cloud: the user signs in to the cloud, and a
  /// new connection is then added to the project's BIM cloud connections.
  /// </summary>
  internal class BimManagementDialogViewModel : ViewModelBase
  {
    internal const string ConnectionName = "BIM 360";

    private readonly BimCloud _cloud;
    private readonly Item _connection;
    private bool? _dialogResult;

    /// <summary>
    /// The cloud to connect to (the BIM 360 cloud when none is given) and the connection the dialog
    /// signs in again (a new connection when none is given).
    /// </summary>
    internal BimManagementDialogViewModel(BimCloud cloud, Item connection)
    {
      _cloud = cloud ?? BimCloudManager.Current.GetBimCloud(BimCloudManager.BimCloudType.BIM360);
      _connection = connection;
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public ICommand ConnectCommand => new RelayCommand(async () =>
    {
      if (_cloud == null || !await _cloud.SignInAsync())
        return;
      if (_connection == null && Project.Current != null && !Project.Current.GetItems<Bim360ConnectionProjectItem>().Any())
        Project.Current.AddItem(new Bim360ConnectionProjectItem(ConnectionName, ConnectionName));
      DialogResult = true;
    }, () => _cloud != null);

    public ICommand CancelCommand => new RelayCommand(() => DialogResult = false, () => true);
  }
}
