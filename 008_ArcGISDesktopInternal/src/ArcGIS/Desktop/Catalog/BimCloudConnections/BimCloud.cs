/*
 * Abstract contract for one cloud connection: report whether signed in, sign in with or without a
 * user name and password, list the connection's items, and sign out.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Catalog.BimCloudConnections
{
  public abstract class BimCloud
  {
    protected BimCloud() { }

    public abstract bool IsSignedIn { get; }

    public abstract Task<bool> SignInAsync();

    public abstract Task<bool> SignInAsync(string userName, string password);

    public abstract IEnumerable<Item> GetItems();

    public abstract void SignOut();
  }
}
