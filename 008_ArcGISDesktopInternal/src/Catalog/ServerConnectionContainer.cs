using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The project's server connections (the "ServerConnection" container of the project's contents).
  /// </summary>
  public sealed class ServerConnectionContainer : ProjectItemContainer<ServerConnectionProjectItem>
  {
    public ServerConnectionContainer()
      : base(ServerConnectionProjectItem.ContainerTypeName)
    {
    }

    /// <summary>The connection of a connection file, added to the container; null when no path is given.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      if (string.IsNullOrEmpty(path))
        return null;
      var item = (ServerConnectionProjectItem)CreateItemPrototype(name, path, containerType, data);
      item.IsInvalid = !File.Exists(path);
      Add(item);
      return item;
    }

    /// <summary>The connection of a connection file, not yet in the container; its connection is read through the engine's server connection service.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      var iiv = base.CreateItemPrototype(name, path, containerType, data).ItemInfoValue;
      if (string.IsNullOrEmpty(iiv.name))
        iiv.name = iiv.title = System.IO.Path.GetFileNameWithoutExtension(path);
      CIMProjectServerConnection serverConnection = null;
      string connectionXml = File.Exists(path) ? ServiceManager.Find<IServerConnectionService>()?.GetCIMServerConnection(path) : null;
      if (!string.IsNullOrEmpty(connectionXml))
        serverConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(connectionXml);
      return new ServerConnectionProjectItem(iiv, serverConnection);
    }
  }
}
