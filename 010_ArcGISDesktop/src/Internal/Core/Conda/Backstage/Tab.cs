/*
 * Backstage tab that takes the shared Conda object from a singleton when constructed and hands its
 * own asynchronous initialization to it; it also offers a help command whose topic ID comes from
 * embedded string resources.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Resources;
using System.Reflection;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Conda.Backstage
{
  internal class Tab : BackstageTab
  {
    private static ResourceManager _resourceManager;
    private Conda _conda;

    internal Tab()
    {
      _conda = ArcGIS.Desktop.Internal.Core.Conda.Conda.CondaSingletonInstance;
    }

    public Conda Conda
    {
      get { return _conda; }
      set { SetProperty(ref _conda, value, () => Conda); }
    }

    public RelayCommand OnHelpManagingPackages
    {
      get
      {
        var res = GetResString("MangingPackagesHelpID");
        // Each read builds a new command with the help ID looked up at that moment; the command
        // can always execute.
        return new RelayCommand(
          () => { FrameworkApplication.ShowHelpTopic(res); }, () => true, false);
      }
    }

    public static string GetResString(string key)
    {
      // Created on the first lookup and then reused through the static field by every tab; a
      // missing key gives null.
      if (_resourceManager == null)
        _resourceManager = new ResourceManager("ArcGIS.Desktop.Core.Conda.Resources", Assembly.GetExecutingAssembly());
      return _resourceManager.GetString(key);
    }

    protected internal override async Task InitializeAsync()
    {     
      await this.Conda.InitializeAsync();
    }
  }
}
