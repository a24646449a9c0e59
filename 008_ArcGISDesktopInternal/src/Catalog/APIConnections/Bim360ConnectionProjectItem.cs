using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  /// <summary>
  /// The project's connection to the BIM 360 cloud (an item of its BIM cloud connections): connected
  /// while the cloud is signed in, and then it holds the hubs the user reaches.
  /// </summary>
  internal sealed class Bim360ConnectionProjectItem : ProjectItemInfoCrawl
  {
    internal const string ConnectionTypeID = "bimCloud_connection";

    internal Bim360ConnectionProjectItem(string name, string path)
      : base(new ItemInfoValue { name = name, title = name, catalogPath = path, typeID = ConnectionTypeID, isContainer = "true" })
    {
      ContainerType = BimCloudContainer.ContainerTypeName;
    }

    internal bool IsConnected => BimConnectionModule.Bim360?.IsSignedIn == true;

    /// <summary>Signs in to the cloud; once signed in the hubs are listed again.</summary>
    internal async void BeginAuth()
    {
      if (BimConnectionModule.Bim360 != null && await BimConnectionModule.Bim360.SignInAsync())
        ItemCacheFactory.Current.ResetItem(this);
    }

    /// <summary>Signs out of the cloud; the hubs are no longer shown.</summary>
    internal void EndAuth()
    {
      BimConnectionModule.Bim360?.SignOut();
      ClearChildren();
      ItemCacheFactory.Current.ResetItem(this);
    }

    /// <summary>Takes the connection's path again and shows it as valid.</summary>
    internal void Repair(string path)
    {
      InternalSetPath(path);
      IsInvalid = false;
    }

    protected internal override void Fetch(BrowseConcerns concerns)
    {
      if (IsConnected)
        AddRangeToChildren(BimConnectionModule.Bim360.GetItems().ToList(), true);
    }
  }
}
