using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Containers;
using ArcGIS.Desktop.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping.Table.ChangeVersion
{
  /// <summary>
  /// The model of the dialog that changes the version a map member's versioned data source
  /// connects to (opened to repair a member whose version can't be reached): the connection it
  /// gives back when the dialog is accepted.
  /// </summary>
  internal class ChangeVersionDialogViewModel : ViewModelBase
  {
    private readonly ExternalDependencyContainer _dependencies;
    private bool? _dialogResult;

    public ChangeVersionDialogViewModel(ExternalDependencyContainer dependencies)
    {
      _dependencies = dependencies;
    }

    /// <summary>The map of the member.</summary>
    public Map Map { get; private set; }

    /// <summary>The member whose data source is repaired.</summary>
    public MapMember MapMember { get; private set; }

    /// <summary>Whether the dialog repairs the member's connection (rather than changing a working one).</summary>
    public bool IsRepair { get; private set; }

    /// <summary>The connection the dialog gives back: the member's own, with the version chosen.</summary>
    public CIMDataConnection DataConnection { get; private set; }

    /// <summary>True when accepted, false when cancelled, null while open.</summary>
    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }

    /// <summary>
    /// Takes a copy of the member's connection to work on; returns whether the dialog has
    /// something to show (a connection to a geodatabase, where versions are chosen).
    /// </summary>
    public async Task<bool> InitializeForRepair(Map map, MapMember mapMember, bool isRepair)
    {
      Map = map;
      MapMember = mapMember;
      IsRepair = isRepair;
      var connection = (mapMember as IInternalMapMember)?.DataConnection;
      if (!(connection is CIMStandardDataConnection))
        return false;
      DataConnection = await QueuedTask.Run(() => XmlUtil.DeserializeCIMObject(XmlUtil.ToXml(connection)) as CIMDataConnection);
      return DataConnection != null;
    }

    /// <summary>Accepts the dialog.</summary>
    internal void OnOK()
    {
      DialogResult = true;
    }
  }
}
